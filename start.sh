#!/usr/bin/env bash
# Starts the game headless: the server's stand-in (stubs/GameServer) on 127.0.0.1:8470, the port that
# Assets/Resources/Data/Properties/default.properties names, and the game against it (Player/).
#   ./start.sh [--seconds S | --frames N]      (no argument: runs until stopped)
set -euo pipefail
cd "$(dirname "$0")"
dotnet build RalveZa.sln -nologo -v:q -clp:NoSummary
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll 8470 &
server=$!
trap 'kill $server' EXIT
dotnet Player/bin/Debug/net10.0/Player.dll "$@"
