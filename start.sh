#!/usr/bin/env bash
# The start command: the game-server stand-in runs beside the game; the game reads commands on stdin.
set -e
cd "$(dirname "$0")"
dotnet build example/Example.csproj -v q -nologo >&2
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >&2
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll >&2 &
trap 'kill $! 2>/dev/null' EXIT
dotnet example/bin/Debug/net10.0/Example.dll
