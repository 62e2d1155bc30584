#!/usr/bin/env bash
# Builds the smart-card stand-in (ikcard.c, gcc) into DIR as libikcard.so and puts IKLib.dll.config, Mono's dllmap
# that sends IKLib's Windows CryptoAPI calls to it, beside the IKLib.dll there.
# Usage: build.sh DIR (the folder of the program that runs with the card stand-in).
set -euo pipefail
out="${1:?usage: build.sh DIR}"
here="$(cd "$(dirname "$0")" && pwd)"
mkdir -p "$out"
if [ ! "$out/libikcard.so" -nt "$here/ikcard.c" ]; then
  gcc -shared -fPIC -O2 -o "$out/libikcard.so" "$here/ikcard.c"
fi
cp "$here/IKLib.dll.config" "$out/IKLib.dll.config"
