#!/usr/bin/env bash
# Starts the game: the chat server where inspircd is installed, the game-server stand-in, then Player on
# this terminal (its commands on standard input: tap, drag, call, type, key, wait, show, quit). PORT sets the port.
set -euo pipefail
cd "$(dirname "$0")"
PORT="${PORT:-8080}"
dotnet build Game.slnx -v quiet -nologo > /dev/null
if command -v inspircd > /dev/null && [ -f stubs/irc/inspircd.conf ]; then
	inspircd --nofork --nopid --runasroot --config="$PWD/stubs/irc/inspircd.conf" > /dev/null 2>&1 &
	IRC=$!
fi
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll --port "$PORT" --quiet > /dev/null &
SERVER=$!
trap 'kill $SERVER ${IRC:-} 2> /dev/null || true' EXIT
sleep 2
dotnet Player/bin/Debug/net10.0/Player.dll --server "http://127.0.0.1:$PORT/" "$@"
