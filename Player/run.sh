#!/usr/bin/env bash
# The start against the stand-in game server: builds both, starts the server on $PORT (default 8080),
# runs Player (guest|member) on a fresh save folder, and stops the server after.
set -euo pipefail
cd "$(dirname "$0")/.."
choice="${1:?usage: Player/run.sh guest|member}"
port="${PORT:-8080}"
for project in stubs/GameServer/GameServer.csproj Player/Player.csproj; do
	log=$(dotnet build "$project" -nologo -v q 2>&1) || { echo "$log"; exit 1; }
done
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" &
server=$!
trap 'kill $server' EXIT
until curl -s -o /dev/null "http://127.0.0.1:$port/"; do kill -0 $server; sleep 0.2; done
GAME_SERVER_ADDRESS="http://127.0.0.1:$port" UNITY_PERSISTENT_DATA_PATH="${UNITY_PERSISTENT_DATA_PATH:-$(mktemp -d)}" \
	dotnet Player/bin/Debug/net10.0/Player.dll "$choice"
