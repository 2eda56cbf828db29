#!/usr/bin/env bash
# Builds the program, the shared library, the feed stand-in and the tests, then runs the tests
# under a virtual display.
set -e
cd "$(dirname "$0")"
case "${LANG:-C}" in C|C.*|POSIX) export LANG=en_US.UTF-8;; esac
dotnet build tests/Money.Tests -nologo -v q
runner="$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: *//')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
xvfb-run -a mono "$runner" tests/Money.Tests/bin/Debug/net48/Money.Tests.dll -parallel none -noshadow -noappdomain
