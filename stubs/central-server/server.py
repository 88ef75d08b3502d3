#!/usr/bin/env python3
"""Stand-in for the central server that Alnefen.Networking.RestApi talks to (licences, release
info, central product base), which can't be had here.

Speaks what RestApi sends: POST {base}/{MethodName} with the argument as JSON, the answer is JSON
of the method's result type. Listens only on 127.0.0.1, at the program's default setting
UrlCenralDatabase = http://localhost:8090/api; an optional argument gives another port.

    python3 stubs/central-server/server.py [port]

- Licence: always refuses. CheckLicense finds no licence for any machine: a LicenseData with no
  MachineId and no Key, only the server's date (LicenseManager reads that as NotRequested);
  LicenseRequest and UpdateLicenseRequest answer false.
- GetAppVersion: the newest version of the asked AppName in releases.json ({"AppVer": null} when
  it holds none).
- GetProduct / AddProduct / UpdateProductName: the product base, seeded from products.json and
  kept in memory; an unknown code gives an empty product, adding a held or blank code and
  renaming an unknown one answer false.
"""
import datetime
import json
import os
import sys
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

HERE = os.path.dirname(os.path.abspath(__file__))
PREFIX = "/api/"


def load(name):
    with open(os.path.join(HERE, name), encoding="utf-8") as f:
        return json.load(f)


RELEASES = load("releases.json")
PRODUCTS = {p["Code"]: p["Name"] for p in load("products.json")}
LOCK = threading.Lock()


def version_key(text):
    return tuple(int(part) for part in text.split("."))


def check_license(query):
    print("licence check refused: %s %s, machine %s" % (query.get("AppName"), query.get("AppVer"), query.get("MachineId")), flush=True)
    return {"Key": None, "MachineId": None, "CurrentDate": datetime.datetime.now().isoformat(timespec="seconds")}


def refuse_request(request):
    print("licence request refused: %s, machine %s" % (request.get("CompanyName"), request.get("MachineId")), flush=True)
    return False


def get_app_version(app_info):
    versions = [r["AppVer"] for r in RELEASES if r["AppName"] == app_info.get("AppName")]
    return {"AppVer": max(versions, key=version_key) if versions else None}


def get_product(code):
    with LOCK:
        if isinstance(code, str) and code in PRODUCTS:
            return {"Code": code, "Name": PRODUCTS[code]}
    return {"Code": None, "Name": None}


def add_product(product):
    code = (product.get("Code") or "").strip()
    with LOCK:
        if not code or code in PRODUCTS:
            return False
        PRODUCTS[code] = product.get("Name")
    return True


def update_product_name(product):
    with LOCK:
        if product.get("Code") not in PRODUCTS:
            return False
        PRODUCTS[product["Code"]] = product.get("Name")
    return True


METHODS = {
    "CheckLicense": check_license,
    "LicenseRequest": refuse_request,
    "UpdateLicenseRequest": refuse_request,
    "GetAppVersion": get_app_version,
    "GetProduct": get_product,
    "AddProduct": add_product,
    "UpdateProductName": update_product_name,
}


class Handler(BaseHTTPRequestHandler):

    def do_POST(self):
        method = METHODS.get(self.path[len(PREFIX):]) if self.path.startswith(PREFIX) else None
        if method is None:
            self.send_error(404)
            return
        try:
            argument = json.loads(self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8"))
            answer = json.dumps(method(argument if argument is not None else {})).encode("utf-8")
        except (ValueError, AttributeError, TypeError):
            self.send_error(400)
            return
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(answer)))
        self.end_headers()
        self.wfile.write(answer)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8090
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    print("central server stand-in on http://127.0.0.1:%d/api" % port, flush=True)
    server.serve_forever()
