#!/usr/bin/env bash
# Runs the client beside the server stand-in: starts stubs/Server (stand-in for the game's servers)
# in the background, runs stubs/Player (stand-in for the Unity player) with the arguments given
# here, then stops the server. Usage, from anywhere: stubs/start.sh --seconds 60
set -u
cd "$(dirname "$0")/.."

dotnet build stubs/Server/Server.csproj -nologo -v q -clp:NoSummary -o stubs/Server/bin/run >/dev/null \
    || { echo "start.sh: the server stand-in does not build (dotnet build stubs/Server/Server.csproj)" >&2; exit 1; }

ready="$(mktemp -u)"
dotnet stubs/Server/bin/run/Server.dll --ready "$ready" &
server=$!
trap 'kill "$server" 2>/dev/null; wait "$server" 2>/dev/null; rm -f "$ready"' EXIT

for _ in $(seq 1 150); do
    [ -f "$ready" ] && break
    kill -0 "$server" 2>/dev/null || { echo "start.sh: the server stand-in stopped" >&2; exit 1; }
    sleep 0.2
done
[ -f "$ready" ] || { echo "start.sh: the server stand-in did not come up" >&2; exit 1; }

dotnet run --project stubs/Player -- "$@"
