#!/bin/sh
# Stand-in for the device's own generate_screen_setting.sh, which LogoSetting runs after the logo
# upload; stubs/device.sh installs it in /usr/local/bin. It only keeps the 18 values LogoSetting sends,
# on one line, in /media/screen_setting.
if [ "$#" -ne 18 ]; then
	echo "usage: generate_screen_setting.sh clock width hsync_start hsync_end htotal height vsync_start vsync_end vtotal num_modes dpi_width dpi_height bus_flags bus_format connector_type bpc backlight_port backlight_number" >&2
	exit 1
fi
echo "$*" > /media/screen_setting
