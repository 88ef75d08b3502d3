#!/usr/bin/env python3
"""Stand-in for the shop's XML web service (the PrestaShop-style API that PrestaOnlineGet reads).

Serves customers, orders and order_states from data.json (next to this file) under /api/, as the
shop does: lists as <prestashop><customers><customer id=".." xlink:href=".."/>..., single records as
<prestashop><customer><field><![CDATA[value]]></field>...  Everything under /api/ asks for
credentials (HTTP Basic challenge) and accepts only the configured key as the user name (any password).
A form POST (application/x-www-form-urlencoded) is answered with what it carried, one "name=value"
line per field, decoded; under /api/ it needs the key as well, elsewhere not.
Listens on 127.0.0.1 only.

Usage: python3 server.py [port (default 8091)] [key (default: "key" of data.json)]
"""
import base64
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qsl, urlsplit
from xml.sax.saxutils import quoteattr

RESOURCES = {"customers": "customer", "orders": "order", "order_states": "order_state"}


def cdata(value):
    return "<![CDATA[" + str(value).replace("]]>", "]]]]><![CDATA[>") + "]]>"


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"
    data = {}
    key = ""

    def send(self, status, body, content_type="text/xml; charset=utf-8", headers=()):
        raw = body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(raw)))
        for name, value in headers:
            self.send_header(name, value)
        self.end_headers()
        self.wfile.write(raw)

    def authorized(self):
        header = self.headers.get("Authorization", "")
        if header.startswith("Basic "):
            try:
                user = base64.b64decode(header[6:]).decode("utf-8").split(":", 1)[0]
            except ValueError:
                user = None
            if user == self.key:
                return True
        self.send(401, "<prestashop><errors><error><message>" + cdata("401 Unauthorized") +
                  "</message></error></errors></prestashop>",
                  headers=[("WWW-Authenticate", 'Basic realm="Shop Webservice"')])
        return False

    def read_body(self):
        length = int(self.headers.get("Content-Length") or 0)
        return self.rfile.read(length) if length else b""

    def do_GET(self):
        self.read_body()
        parts = [p for p in urlsplit(self.path).path.split("/") if p]
        if not parts or parts[0] != "api":
            return self.send(404, "<prestashop/>")
        if not self.authorized():
            return
        if len(parts) not in (2, 3) or parts[1] not in RESOURCES:
            return self.send(404, "<prestashop/>")
        resource, element = parts[1], RESOURCES[parts[1]]
        records = self.data.get(resource, [])
        head = '<?xml version="1.0" encoding="UTF-8"?>\n<prestashop xmlns:xlink="http://www.w3.org/1999/xlink">'
        if len(parts) == 2:
            base = "http://%s/api/%s/" % (self.headers.get("Host", "127.0.0.1"), resource)
            items = "".join("<%s id=%s xlink:href=%s/>" % (element, quoteattr(str(r["id"])),
                            quoteattr(base + str(r["id"]))) for r in records)
            return self.send(200, "%s<%s>%s</%s></prestashop>" % (head, resource, items, resource))
        record = next((r for r in records if str(r["id"]) == parts[2]), None)
        if record is None:
            return self.send(404, "<prestashop/>")
        fields = "".join("<%s>%s</%s>" % (name, cdata(value), name) for name, value in record.items())
        self.send(200, "%s<%s>%s</%s></prestashop>" % (head, element, fields, element))

    def do_POST(self):
        body = self.read_body()
        if urlsplit(self.path).path.startswith("/api") and not self.authorized():
            return
        fields = parse_qsl(body.decode("utf-8"), keep_blank_values=True)
        self.send(200, "\n".join(name + "=" + value for name, value in fields), "text/plain; charset=utf-8")


def main():
    with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "data.json"), encoding="utf-8") as f:
        Handler.data = json.load(f)
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8091
    Handler.key = sys.argv[2] if len(sys.argv) > 2 else Handler.data["key"]
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    print("shop-service on http://127.0.0.1:%d/api" % port, flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
