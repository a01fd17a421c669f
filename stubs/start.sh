#!/usr/bin/env bash
# Starts the stand-ins on 127.0.0.1: Azurite (Azure Storage blobs, :10000) and CircleSupportServer
# (circle support SOAP service and message topics, https :5443). Runs found running are kept; "start.sh restart" restarts them.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
run="$here/.run"
mkdir -p "$run"

alive() { [ -f "$run/$1.pid" ] && kill -0 "$(cat "$run/$1.pid")" 2>/dev/null; }
stop() { if alive "$1"; then kill -- "-$(cat "$run/$1.pid")"; sleep 1; fi; rm -f "$run/$1.pid"; }
launch() { local name=$1 dir=$2; shift 2; (cd "$dir" && exec setsid "$@" > "$run/$name.log" 2>&1) & echo $! > "$run/$name.pid"; }
answers() { [ "$(curl -s -o /dev/null -w '%{http_code}' "$1")" != "000" ]; }
if [ "${1:-}" = restart ]; then stop server; stop azurite; fi

missing=""
for t in curl openssl node npm update-ca-certificates; do command -v "$t" >/dev/null || missing=1; done
if [ -n "$missing" ]; then apt-get update -q && apt-get install -y -q curl openssl nodejs npm ca-certificates; fi

# Certificate for 127.0.0.1 and localhost, trusted by this machine (HttpClient and WCF on Linux read the system store).
if [ ! -f "$run/cert.pfx" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -keyout "$run/key.pem" -out "$run/cert.pem" -subj "/CN=127.0.0.1" \
    -addext "subjectAltName=IP:127.0.0.1,DNS:localhost" -addext "basicConstraints=critical,CA:TRUE" \
    -addext "keyUsage=critical,digitalSignature,keyEncipherment,keyCertSign" -addext "extendedKeyUsage=serverAuth" 2>/dev/null
  openssl pkcs12 -export -out "$run/cert.pfx" -inkey "$run/key.pem" -in "$run/cert.pem" -passout pass:
fi
trusted=/usr/local/share/ca-certificates/circle-stubs.crt
if ! cmp -s "$run/cert.pem" "$trusted"; then
  cp "$run/cert.pem" "$trusted"
  update-ca-certificates >/dev/null 2>&1
fi
# Mono keeps a trust store of its own.
if command -v cert-sync >/dev/null; then cert-sync --quiet /etc/ssl/certs/ca-certificates.crt >/dev/null 2>&1 || true; fi

if ! alive azurite; then
  [ -d "$here/azurite/node_modules/azurite" ] || (cd "$here/azurite" && npm install --no-package-lock --no-audit --no-fund -q)
  launch azurite "$here/azurite" npm start
fi

if ! alive server; then
  dotnet build "$here/CircleSupportServer/CircleSupportServer.csproj" -c Release -o "$run/server" -nologo -v q > "$run/build.log" 2>&1 || { cat "$run/build.log"; exit 1; }
  launch server "$run/server" env DataFolder="$run/data" Kestrel__Endpoints__Https__Certificate__Path="$run/cert.pfx" dotnet CircleSupportServer.dll
fi

for i in $(seq 60); do
  if answers http://127.0.0.1:10000/devstoreaccount1 && curl -sf -o /dev/null "https://127.0.0.1:5443/CircleSupport.asmx?wsdl"; then
    echo "stand-ins running: Azurite http://127.0.0.1:10000, CircleSupportServer https://127.0.0.1:5443"
    exit 0
  fi
  alive azurite || { cat "$run/azurite.log"; exit 1; }
  alive server || { cat "$run/server.log"; exit 1; }
  sleep 1
done
echo "stand-ins did not answer in time; logs in $run" >&2
exit 1
