#!/usr/bin/env python3
"""Stand-in for the DDF server, the fixed host www.ddfserver.example that no machine here reaches.

It is written from what the program sends and reads (DDF_HTTPControl, DDF_HTMLResponse, OnlineUtil,
SettingsSaveHelper) and serves a folder of its own:
  GET  /ddfupload/<path>                      the file <root>/<path>: UPDATE/version.upd, UPDATE/<file>,
                                              UPDATE/LANGUAGE/<file>, and the uploads in uploads/<name>
  GET  /joomla/index.php?...task=checkexistance&filename=N
                                              <!-- STATUS: 1 --> when uploads/N exists, else 0
  POST /joomla/index.php?...task=doupload     a multipart body with the field userfile; the file is
                                              stored in uploads/ and answered SUCCESSFUL, else UPLOAD|message
The program reaches it as an HTTP proxy: start it, then run the program with
http_proxy=http://127.0.0.1:PORT and the setting performConnectionTest false (the ICMP ping to the
real host cannot go through a proxy). Requests for any other host are refused.
"""
import argparse
import os
import re
from http.server import HTTPServer, BaseHTTPRequestHandler
from urllib.parse import urlsplit, parse_qs, unquote

HOST = "www.ddfserver.example"


class Handler(BaseHTTPRequestHandler):
    root = "."

    def answer(self, code, body, content_type="text/html"):
        self.send_response(code)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(body)

    def status(self, text):
        self.answer(200, ("<html><body><!-- STATUS: %s --></body></html>" % text).encode("utf-8"))

    def target(self):
        url = urlsplit(self.path)
        if url.hostname not in (None, HOST):
            return None, None
        return url.path, parse_qs(url.query)

    def uploads(self, name):
        return os.path.join(self.root, "uploads", os.path.basename(name))

    def do_GET(self):
        path, query = self.target()
        if path is None:
            return self.answer(502, b"unknown host")
        if path.startswith("/ddfupload/"):
            file = os.path.normpath(os.path.join(self.root, unquote(path[len("/ddfupload/"):])))
            if not file.startswith(os.path.abspath(self.root)) or not os.path.isfile(file):
                return self.answer(404, b"not found")
            with open(file, "rb") as f:
                return self.answer(200, f.read(), "application/octet-stream")
        if path == "/joomla/index.php" and query.get("task") == ["checkexistance"]:
            name = query.get("filename", [""])[0]
            return self.status("1" if name and os.path.isfile(self.uploads(name)) else "0")
        self.answer(404, b"not found")

    do_HEAD = do_GET

    def do_POST(self):
        path, query = self.target()
        body = self.rfile.read(int(self.headers.get("Content-Length", "0")))
        if path != "/joomla/index.php" or query.get("task") != ["doupload"]:
            return self.answer(404, b"not found")
        boundary = re.search(r'boundary="?([^";]+)', self.headers.get("Content-Type", ""))
        if not boundary:
            return self.status("UPLOAD|The request is no multipart upload.")
        delimiter = b"--" + boundary.group(1).encode("latin-1")
        for part in body.split(delimiter):
            head, _, data = part.partition(b"\r\n\r\n")
            field = re.search(rb'name="userfile"; filename="([^"]*)"', head)
            if not field:
                continue
            name = os.path.basename(field.group(1).decode("latin-1"))
            if data.endswith(b"\r\n"):
                data = data[:-2]
            if not name:
                return self.status("UPLOAD|No file name was sent.")
            if os.path.exists(self.uploads(name)):
                return self.status("UPLOAD|A file named %s exists already." % name)
            os.makedirs(os.path.dirname(self.uploads(name)), exist_ok=True)
            with open(self.uploads(name), "wb") as f:
                f.write(data)
            return self.status("SUCCESSFUL")
        self.status("UPLOAD|The field userfile is missing.")

    def log_message(self, format, *args):
        pass


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--port", type=int, default=8089)
    parser.add_argument("--root", default=os.path.join(os.path.dirname(os.path.abspath(__file__)), "ddfserver"))
    args = parser.parse_args()
    Handler.root = os.path.abspath(args.root)
    server = HTTPServer(("127.0.0.1", args.port), Handler)
    print("DDF server stand-in on 127.0.0.1:%d, folder %s" % (server.server_port, Handler.root), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
