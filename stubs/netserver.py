#!/usr/bin/env python3
# Stand-in for the game's net server: answers the game's login and upload posts on 127.0.0.1.
# A post body is id=..&pass=..&apl=..&cmd=..&prm=.. (TUFile.getPostHed), then NUL and, for cmd=save, the save file.
# Usage: python3 stubs/netserver.py [port (18650, as in src/App.config)] [upload folder (uploads)]
import http.server, os, re, sys, urllib.parse

PORT = int(sys.argv[1]) if len(sys.argv) > 1 else 18650
DIR = sys.argv[2] if len(sys.argv) > 2 else "uploads"

class Handler(http.server.BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        head, _, data = body.partition(b"\0")
        q = urllib.parse.parse_qs(head.decode("latin-1"), encoding="latin-1")
        ok = "id" in q and "pass" in q
        if ok and q.get("cmd") == ["save"]:
            os.makedirs(DIR, exist_ok=True)
            with open(os.path.join(DIR, re.sub(r"\W", "_", q["id"][0]) + ".dat"), "wb") as f:
                f.write(data)
        self.send_response(200 if ok else 403)
        self.send_header("Content-Length", "2")
        self.end_headers()
        self.wfile.write(b"OK" if ok else b"NG")

http.server.HTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
