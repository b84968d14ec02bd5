/*
 * Declares an empty class with no members or behaviour.
 */
using System;

public class Group
{
}
