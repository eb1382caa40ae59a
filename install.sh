#!/usr/bin/env bash
# Installs what Alembic needs to build, test and run on Debian (x86-64 or Arm):
# SDL2 and OpenAL (MonoGame ships them for x64 only), OpenGL, and Xvfb for running without a screen.
set -euo pipefail
SUDO=""
[ "$(id -u)" -eq 0 ] || SUDO=sudo
$SUDO apt-get update
$SUDO env DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends \
  libsdl2-2.0-0 libopenal-dev libgl1-mesa-dri xvfb xauth
