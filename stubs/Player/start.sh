#!/usr/bin/env bash
# Starts the shop's server stand-in on loopback and the Player with the app's scene, pointed at it;
# the server stops when the Player does. Settings: CATALOG_SERVER_PORT (default 8080),
# CATALOG_SERVER_STORE, APP_PERSISTENT_DATA_PATH, APP_AS_EDITOR=1 (see README.md).
set -e
ROOT="$(cd "$(dirname "$0")/../.." && pwd)"
PORT="${CATALOG_SERVER_PORT:-8080}"
dotnet build -v q -nologo "$ROOT/stubs/CatalogServer/CatalogServer.csproj" >&2
dotnet build -v q -nologo "$ROOT/stubs/Player/Player.csproj" >&2
CATALOG_SERVER_STORE="${CATALOG_SERVER_STORE:-$ROOT/stubs/CatalogServer/store.json}" \
    dotnet "$ROOT/stubs/CatalogServer/bin/Debug/net10.0/CatalogServer.dll" --port "$PORT" > /dev/null 2>&1 &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null; do sleep 0.2; done
APP_SERVICE_URL="http://127.0.0.1:$PORT/wp-json" dotnet "$ROOT/stubs/Player/bin/Debug/net10.0/Player.dll"
