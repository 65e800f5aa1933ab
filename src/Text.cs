/*
 * Keeps the user-facing caption and message strings of the configuration tool in one place as
 * public static fields, which are not readonly and so can be reassigned.
 */
namespace GHIElectronics.Endpoint.Config
{
    public static class Text
    {
        public static string Text_Caption_Title = "Endpoint Configuration";
        public static string Text_Information_NoAssembly = "No application found on the device.";
        /// <summary>
        /// The four update prompts are yes/no questions that warn against resetting or powering
        /// off; the eMMC and SD card ones also warn that all data on that storage is erased.
        /// </summary>
        public static string Text_FirmwareUpdate = "Updating firmware. Do not reset or turn off the device during updating. Do you want to continue?";
        public static string Text_DotnetUpdate = "Updating dotnet. Do not reset or turn off the device during updating. Do you want to continue?";
        public static string Text_EmmcUpdate = "All data on eMMC will be erased. Do not reset or turn off the device during updating. Do you want to continue?";
        public static string Text_SdUpdate = "All data on SDCard will be erased. Do not reset or turn off the device during updating. Do you want to continue?";
        public static string Text_UploadApp = "The current application on the device will be disabled. Do you want to continue?";
        /// <summary>
        /// Shown when a new command is attempted while an earlier one is still running.
        /// </summary>
        public static string Text_Busy = "The device is still running previous command. Please wait for that command finished or system may corrupted.";
        public static string Text_Update_Wait = "Updating. Please wait...";
        public static string Text_Download_Wait = "Downloading. Please wait...";
        public static string Text_Erase_Q = "The current application on device will be erased. Do you want to continue?";
        public static string Text_Version_Set = "Application's version must be set.";
        /// <summary>
        /// The embedded newline puts the documentation pointer on its own line below the sudo
        /// requirement.
        /// </summary>
        public static string Text_BBB_NeedNoPass = "This device needs NOPASSWD for sudo command.\nVisit https://docs.example/endpoint/hardware/intro.html for more detail.";
    }
}
