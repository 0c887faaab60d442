#!/usr/bin/env python3
"""A stand-in for the update web service (SOAP 1.1, http://tempuri.org/), which is no part of this
project: GetRepository, GetObject and GetReleaseNotes served from a data folder that holds
repository.xml, releasenotes.xml and the files that the repository's Objects name.
Any other request (HEAD, GET) answers 200.

Usage: update_services.py PORT DATA_FOLDER    (PORT 0 takes a free port; the first line printed is the URL)
"""
import base64, http.server, os, sys
import xml.etree.ElementTree as ET
from xml.sax.saxutils import escape

SOAP = "http://schemas.xmlsoap.org/soap/envelope/"
data = sys.argv[2]


def read(name, mode="r"):
    with open(os.path.join(data, name), mode) as f:
        return f.read()


def get_object(identifier):
    for o in ET.fromstring(read("repository.xml")).iter("Object"):
        if o.get("Id", "").lower() == identifier.lower():
            return base64.b64encode(read(o.get("Name"), "rb")).decode()
    return None


class Handler(http.server.BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_POST(self):
        envelope = ET.fromstring(self.rfile.read(int(self.headers["Content-Length"])))
        call = envelope.find("{%s}Body" % SOAP)[0]
        name = call.tag.split("}")[1]
        args = {c.tag.split("}")[1]: c.text or "" for c in call}
        if name == "GetRepository":
            result = read("repository.xml")
        elif name == "GetReleaseNotes":
            result = read("releasenotes.xml")
        elif name == "GetObject":
            result = get_object(args["objectIdentifier"])
        else:
            return self.send_error(500)
        value = "" if result is None else "<%sResult>%s</%sResult>" % (name, escape(result), name)
        self.answer('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="%s"><soap:Body>'
                    '<%sResponse xmlns="http://tempuri.org/">%s</%sResponse></soap:Body></soap:Envelope>'
                    % (SOAP, name, value, name), "text/xml; charset=utf-8")

    def do_GET(self):
        self.answer("", "text/plain")

    do_HEAD = do_GET

    def answer(self, text, content_type):
        payload = text.encode()
        self.send_response(200)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(payload)))
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(payload)


server = http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
print("http://127.0.0.1:%d/UpdateServices.asmx" % server.server_address[1], flush=True)
server.serve_forever()
