/*
 * Declares an empty class with no fields or methods.
 */
using System;

public class Transform
{
}
