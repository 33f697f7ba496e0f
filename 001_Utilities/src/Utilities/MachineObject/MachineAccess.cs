/*
 * Fetches device information from a local HTTP service and returns the first quoted value in its
 * reply.
 */
using System;
using System.Text;
using System.Net;
using System.IO;

namespace Utilities.MachineObject
{
    public class MachineAccess
    {
        /// <summary>
        /// Downloads with the current Windows credentials, decodes as GB2312 and returns only the
        /// first line. Network failures throw WebException to the caller.
        /// </summary>
        private string getJson(string html) {
        string res =string.Empty ;
        byte[]  mybyte;
        using (WebClient wc =new WebClient ())
        {
            wc.Credentials = CredentialCache.DefaultCredentials ;
            mybyte =wc.DownloadData (html);
        }
        MemoryStream ms =new MemoryStream (mybyte );
        using ( StreamReader sr =new StreamReader (ms ,Encoding.GetEncoding ("GB2312")))
            {
                res = sr.ReadLine ();
            }

        return res;
    }

        public string  GetSelvotroDeviceInfo()
        {
            string DeviceInfo =string.Empty;
            string json = getJson("http://localhost:9009/api/v1/deviceinfo");
            if (!string.IsNullOrEmpty  ( json))
            {
                // Splitting on double quotes puts the first value at index 3: {"a":"b"} splits
                // into {, a, :, b and }. A reply with fewer than four parts throws
                // IndexOutOfRangeException.
                string[] resultarray = json.Split('"');
                Console.WriteLine (resultarray[3]);
                DeviceInfo = resultarray[3];

            }
            return DeviceInfo ;
        }
    }
}
