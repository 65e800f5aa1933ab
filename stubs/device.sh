#!/usr/bin/env bash
# Stand-in for the device: the real device is a small Linux board reached over SSH. Here
# Debian's real OpenSSH server on this machine's loopback plays it, with a login user and
# password from the settings below. Run as root; a server already running is left as it is.
set -eu

DEVICE_HOST=${DEVICE_HOST:-127.0.0.1}
DEVICE_USER=${DEVICE_USER:-endpoint}
DEVICE_PASSWORD=${DEVICE_PASSWORD:-endpoint}

if [ ! -x /usr/sbin/sshd ] || [ ! -x /usr/bin/sudo ]; then
	apt-get update -q
	DEBIAN_FRONTEND=noninteractive apt-get install -y -q openssh-server sudo
fi

id "$DEVICE_USER" >/dev/null 2>&1 || useradd -m -s /bin/bash "$DEVICE_USER"
echo "$DEVICE_USER:$DEVICE_PASSWORD" | chpasswd

# What the program asks of the device: sudo without a password, /media writable by the user (the
# logo upload), the network settings' folder and generate_screen_setting.sh on the PATH.
echo "$DEVICE_USER ALL=(ALL) NOPASSWD: ALL" > /etc/sudoers.d/device
chmod 0440 /etc/sudoers.d/device
mkdir -p /media /etc/network/interfaces.d
chown "$DEVICE_USER" /media
install -m 0755 "$(dirname "$0")/generate_screen_setting.sh" /usr/local/bin/

# A server already answering on DEVICE_HOST port 22 is left as it is.
if ! (exec 3<>"/dev/tcp/$DEVICE_HOST/22") 2>/dev/null; then
	mkdir -p /run/sshd
	ssh-keygen -A
	/usr/sbin/sshd -o ListenAddress="$DEVICE_HOST" -o Port=22 -o PasswordAuthentication=yes
fi
