#!/usr/bin/env bash
# Starts the feed stand-in on 127.0.0.1 and the program pointed at it (caches under ./cache).
set -e
cd "$(dirname "$0")"
case "${LANG:-C}" in C|C.*|POSIX) export LANG=en_US.UTF-8;; esac
dotnet build src -nologo -v q && dotnet build stubs/FeedServer -nologo -v q
port=${FEED_PORT:-8088}
mono stubs/FeedServer/bin/Debug/net48/FeedServer.exe "$port" &
feed=$!
trap 'kill $feed' EXIT
export PEX_FEED_URL="http://127.0.0.1:$port/" PEX_CACHE_DIR="${PEX_CACHE_DIR:-$PWD/cache}"
mono src/bin/Debug/net48/Money.exe
