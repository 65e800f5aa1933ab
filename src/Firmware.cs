/*
 * Holds a firmware version, fixed at construction and read-only afterward.
 */
using System;

namespace GHIElectronics.Endpoint.Config
{
    public class Firmware
    {
        public Version Version { get; }

        public Firmware(Version version)
        {
            Version = version;
        }
    }
}
