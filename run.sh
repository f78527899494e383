#!/usr/bin/env bash
# Starts the game server stand-in (stubs/GameServer) on 127.0.0.1 and the client, headless, against
# it (player/). The player reads its commands from standard input: ./run.sh < player/new-player.txt
# Each run starts as a new player (a fresh folder for the client's saved files), unless SAVES names a
# folder: SAVES=DIR ./run.sh < file keeps the client's saved files and the server's players in DIR, so
# that a second start there is the same player.
set -euo pipefail
cd "$(dirname "$0")"
export GAMESERVER_PORT="${GAMESERVER_PORT:-18080}"	# 18080 as in 001_GooglePlayGames/config.txt
port=$GAMESERVER_PORT
dotnet build stubs/GameServer/GameServer.csproj -v:q -nologo -clp:NoSummary >&2
dotnet build player/Player.csproj -v:q -nologo -clp:NoSummary >&2
if [ -n "${SAVES:-}" ]; then
	mkdir -p "$SAVES/persistent" "$SAVES/cache" "$SAVES/server"
	saves="$(cd "$SAVES" && pwd)"
	export GAME_PERSISTENT_PATH="$saves/persistent" GAME_CACHE_PATH="$saves/cache"
else
	export GAME_PERSISTENT_PATH="$(mktemp -d)" GAME_CACHE_PATH="$(mktemp -d)"
	saves=""
fi
mono stubs/GameServer/bin/Debug/net48/GameServer.exe "$port" ${saves:+"$saves/server"} >&2 &
server=$!
trap 'kill "$server" 2>/dev/null; [ -n "$saves" ] || rm -rf "$GAME_PERSISTENT_PATH" "$GAME_CACHE_PATH"' EXIT
for i in $(seq 50); do
	(exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break
	kill -0 "$server" 2>/dev/null || { echo "run.sh: the game server stand-in did not start" >&2; exit 1; }
	sleep 0.2
done
mono player/bin/Debug/net48/Player.exe "$@"
