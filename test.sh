#!/usr/bin/env bash
# Builds everything (managed parts, stand-ins, native stand-ins) and runs the tests under Mono.
# Prints "N passed, N failed" as its last line; exits non-zero when the build or a test fails.
set -uo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=${MONO_IOMAP:-all}

dotnet build DbCapture.sln -nologo -v:q || exit 1

if [ -z "${DISPLAY:-}" ]; then
  N=57
  while [ -e /tmp/.X$N-lock ]; do N=$((N + 1)); done
  Xvfb :$N -screen 0 1280x1024x24 >/dev/null 2>&1 &
  XVFB_PID=$!
  trap 'kill $XVFB_PID 2>/dev/null' EXIT
  export DISPLAY=:$N
  for i in $(seq 50); do [ -e /tmp/.X11-unix/X$N ] && break; sleep 0.2; done
fi

# Printing goes through CUPS: start the scheduler when it is installed but not running.
if command -v cupsd >/dev/null 2>&1 && command -v lpstat >/dev/null 2>&1 && ! LC_ALL=C lpstat -r 2>/dev/null | grep -q "is running"; then
  cupsd
fi

RUNNER=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
LOG=$(mktemp)
(cd tests/bin/Debug && timeout 1500 mono "$RUNNER" DbCapture.Tests.dll -parallel none -noshadow) 2>&1 | tee "$LOG"
RC=${PIPESTATUS[0]}

SUMMARY=$(grep -E "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+" "$LOG" | tail -1)
rm -f "$LOG"
if [ -z "$SUMMARY" ]; then
  echo "0 passed, 1 failed"
  exit 1
fi
TOTAL=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$SUMMARY")
ERRORS=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$SUMMARY")
FAILED=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$SUMMARY")
SKIPPED=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$SUMMARY")
echo "$((TOTAL - FAILED - SKIPPED)) passed, $((FAILED + ERRORS)) failed"
[ "$RC" -eq 0 ] && [ "$FAILED" -eq 0 ] && [ "$ERRORS" -eq 0 ]
