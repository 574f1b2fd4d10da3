#!/usr/bin/env bash
# Starts the whole DallaZa app here: the API stand-in (stubs/ApiServer) on 127.0.0.1, then the phone
# stand-in (stubs/Device) running the app against it, and stops the API when the phone is done.
# Commands are read from standard input (type "help"), or from a file: stubs/run-app.sh commands.txt
# DEVICE_HOME is the phone's folder (its Documents keep the app's files between runs), default
# /tmp/dallaza-device; API_PORT picks the API's port, default a free one.
set -euo pipefail
cd "$(dirname "$0")/.."
input=${1:-/dev/stdin}
home=${DEVICE_HOME:-${TMPDIR:-/tmp}/dallaza-device}
port=${API_PORT:-$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')}
mkdir -p "$home"

for project in stubs/ApiServer/ApiServer.csproj stubs/Device/Device.csproj; do
    built=$(dotnet build "$project" -nologo -v q) || { echo "$built" >&2; exit 1; }
done

dotnet stubs/ApiServer/bin/Debug/net10.0/ApiServer.dll --urls "http://127.0.0.1:$port" > "$home/api.log" 2>&1 &
api=$!
trap 'kill $api 2>/dev/null; wait $api 2>/dev/null || true' EXIT
until curl -s -o /dev/null "http://127.0.0.1:$port/"; do
    kill -0 $api 2>/dev/null || { echo "the API stand-in did not start" >&2; exit 1; }
    sleep 0.3
done

HOME="$home" DALLAZA_API_URL="http://127.0.0.1:$port/api/app/" dotnet stubs/Device/bin/Debug/net10.0/Device.dll < "$input"
