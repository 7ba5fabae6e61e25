#!/usr/bin/env bash
# Installs the Debian packages that building and running Tetrangle needs (see README).
set -euo pipefail
SUDO=""
[ "$(id -u)" -eq 0 ] || SUDO=sudo
export DEBIAN_FRONTEND=noninteractive
$SUDO apt-get update
$SUDO apt-get install -y --no-install-recommends \
    libsdl2-2.0-0 libgl1-mesa-dri libopenal-dev \
    libfreeimage-dev libfreetype-dev fontconfig fonts-ipafont-gothic \
    ffmpeg xvfb xauth
# mgcb converts .wav content only through these two names
$SUDO ln -sf /usr/bin/ffprobe /usr/local/bin/mgcb-ffprobe
$SUDO ln -sf /usr/bin/ffmpeg /usr/local/bin/mgcb-ffmpeg
