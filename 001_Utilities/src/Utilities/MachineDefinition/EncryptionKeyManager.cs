/*
 * Reads and writes one key, EncryptionKey in section RemoteAPI, of a profile file in the local
 * user folder.
 */
using System.Text;

namespace Utilities.MachineDefinition
{
    public static class EncryptionKeyManager
    {
        /// <summary>
        /// Returns an empty string when the key or the file is missing. The value is read with a
        /// 255-character size limit, so longer values come back cut short.
        /// </summary>
        public static string GetOKUMAEncryptionKey()
        {
            StringBuilder buffer = new StringBuilder(255);
            string pathToFile = NCGUtility.LocalUserPath + GlobalResource.ConstantDef.PCD_OKUMA_INI_FILE_NAME;
            Win32API.GetPrivateProfileString("RemoteAPI", "EncryptionKey", "", buffer, 255, pathToFile);
            string encryptionKey = buffer.ToString();
            return encryptionKey;
        }
        public static void SaveOKUMAEncryptionKey(string encryptionKey)
        {
            string pathToFile = NCGUtility.LocalUserPath + GlobalResource.ConstantDef.PCD_OKUMA_INI_FILE_NAME;
            Win32API.WritePrivateProfileString("RemoteAPI", "EncryptionKey", encryptionKey, pathToFile);    
        }

    }
}
