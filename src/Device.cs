namespace GHIElectronics.Endpoint.Config
{
    /// <summary>
    /// Device object to store all information fetched from device
    /// </summary>
    public class Device
    {
        /// <summary>
        /// Both properties are get-only, so a device whose state changes needs a new Device object.
        /// </summary>
        public string Name { get; }
        public Firmware Firmware { get; } //firmware object

        /// <summary>
        /// Device Constructor
        /// </summary>
        /// <param name="name">Short name of device</param>
        /// <param name="firmware">Firmware current version on device</param>
        public Device(string name, Firmware firmware)
        {
            Name = name;
            Firmware = firmware;
        }
    }
}
