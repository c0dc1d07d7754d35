#!/usr/bin/env bash
# Restores and builds both parts, the stand-ins and the tests, then runs the tests under Mono
# and Xvfb, with a HOME of their own so Mono's registry of the user is left alone.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/Tests.csproj
runner="$(dotnet msbuild tests/Tests.csproj -getProperty:NuGetPackageRoot)xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
HOME="$(mktemp -d)" MONO_IOMAP=all xvfb-run -a -s "-screen 0 240x320x24" mono "$runner" tests/bin/Debug/net48/Tests.dll
