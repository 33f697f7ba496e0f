/*
 * Builds and reverses license key codes, and separately encrypts short strings with AES. The
 * key-code path uses a shared 22-letter table in _map. Each encode or decode resets the table,
 * rotates it and maps hex digits to letters, so initalDictionary must run before getDictionary and
 * both before any lookup. EncryptKeyCode joins a rotation letter, the encoded text and the encoded
 * serial, then may run-length compress the result and interleave GUID characters; DecryptKeyCode
 * undoes those steps in reverse order. Encrypt and Decrypt derive an AES key from a string and a
 * random salt, and keep the salt and IV in front of the ciphertext.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Utilities.LogFileOutput;

namespace Utilities.License
{
    public static class CryptoHelper
    {
        /// <summary>
        /// Letter table shared by every dictionary method; getDictionary rotates it in place, so
        /// its contents depend on the most recent initalDictionary and getDictionary pair.
        /// </summary>
        private static byte[] _map;

        /// <summary>
        /// Matches the letters left from 'A' to 'Z' after skipping I, O, U and V (26 - 4 = 22);
        /// initAlphaMap fills exactly this many slots.
        /// </summary>
        private static int _mapSize = 22;

        // Encrypted KeyCode의 강화 여부
        public static bool _useStrongCode = true;

        /// <summary>
        /// Returns four characters of the key with hyphens removed, starting at a random 1-based
        /// position nStart (1 to length - 1) and wrapping to the front. For a 32-character key and
        /// nStart 30, it takes the last three characters and then the first one.
        /// </summary>
        private static string GetRandomKey(string publicKey, out int nStart)
        {
            string publickey = publicKey.Replace("-", string.Empty);
            int length = publickey.Length;

            Random rd = new Random();

            string keyIndex;

            nStart = rd.Next(1, length);
            if (nStart + 3 > length)
            {
                keyIndex = publickey.Substring(nStart - 1);
                keyIndex += publickey.Substring(0, nStart + 3 - length);
            }
            else keyIndex = publickey.Substring(nStart - 1, 4);

            return keyIndex;
        }

        /// <summary>
        /// Same window as the other overload, but eight characters long and starting at a
        /// caller-given 1-based position. For a 32-character key and nStart 30, it takes three
        /// characters from the end and five from the front.
        /// </summary>
        private static string GetRandomKey(string publicKey, int nStart)
        {
            string publickey = publicKey.Replace("-", string.Empty);
            int length = publickey.Length;

            string keyIndex;

            if (nStart + 7 > length)
            {
                keyIndex = publickey.Substring(nStart - 1);
                keyIndex += publickey.Substring(0, nStart + 7 - length);
            }
            else keyIndex = publickey.Substring(nStart - 1, 8);

            return keyIndex;
        }

        /// <summary>
        /// Fills a fresh array with A..Z in order, skipping I, O, U and V, so index 0 is 'A', 8 is
        /// 'J' and 21 is 'Z', and echoes the byte values to the console.
        /// </summary>
        private static void initAlphaMap(out byte[] alphaMap)
        {
            string strInit      = string.Empty;

            alphaMap    = new byte[_mapSize];

            int nAscii  = 65; // Resume at 'A' : 0x41
            int length  = 0;

            while (nAscii < 0x5b)
            {
                switch (nAscii)
                {
                    case 0x4f: // 'O'
                    case 0x49: // 'I'
                    case 0x55: // 'U'
                    case 0x56: // 'V'
                        break;
                    default:
                        alphaMap[length++] = Convert.ToByte(nAscii);

                        strInit = strInit + (Convert.ToByte(nAscii)).ToString() + ((nAscii == 0x5a) ? "" : ", ");
                        break;
                }
                nAscii++;
            }
            Console.WriteLine("------------------------initAlphaMap --------------------");
            Console.WriteLine("{0}", strInit);
            Console.WriteLine("------------------------End of initAlphaMap --------------");
        }

        /// <summary>
        /// Maps an index to a letter of the unrotated table, which is how EncryptKeyCode stores the
        /// rotation as the first key-code character; an index outside 0..21 throws rather than
        /// returning false.
        /// </summary>
        private static bool NumberToAlphabet(int val, out string alpha)
        {
            byte[] alphaMap;

            initAlphaMap(out alphaMap);

            alpha = Convert.ToChar(alphaMap[val]).ToString();

            return true;
        }

        /// <summary>
        /// Inverse of NumberToAlphabet: a linear search of the unrotated table that gives false and
        /// -1 for any string that is not one of the 22 letters, including lowercase letters.
        /// </summary>
        private static bool AlphabetToNumber(string alpha, out int val)
        {
            val = -1;

            byte[] tm;

            initAlphaMap(out tm);

            for (int i = 0; i < tm.Length; i++)
            {
                string ch = Convert.ToChar(tm[i]).ToString();
                if (ch == alpha)
                {
                    val = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Resets _map to the unrotated alphabet; every encode and decode calls this first, so
        /// rotations never build up across calls.
        /// </summary>
        private static void initalDictionary()
        {
            initAlphaMap(out _map);
        }

        /// <summary>
        /// Rotates _map left by nSplit positions, wrapping past the end. With nSplit 3 the table
        /// becomes D E F G H J K L M N P Q R S T W X Y Z A B C; nSplit 22 leaves it unchanged.
        /// </summary>
        private static void getDictionary(int nSplit)
        {
            string strCipher = string.Empty;
            byte[] tempMap = new byte[_map.Length];

            for (int index = 0; index < _map.Length; index++)
            {
                if (nSplit + index < _map.Length)
                    tempMap[index] = _map[nSplit + index];
                else
                    tempMap[index] = _map[nSplit + index - _map.Length];

                strCipher = strCipher + tempMap[index].ToString() + ((index == _map.Length - 1) ? "" : ", ");
            }

            // Copying back over the shared table is what makes the rotation visible to
            // LookupDictionary.
            tempMap.CopyTo(_map, 0);
            Console.WriteLine("--------------Update Dictionary by Random value---------------");
            Console.WriteLine(strCipher);
            Console.WriteLine("--------------End of Update Dictionary------------------------");
        }

        /// <summary>
        /// Returns the letter at a position of the rotated table; with rotation 3, index 10 gives
        /// 'P'.
        /// </summary>
        private static string LookupDictionary(int index)
        {
            byte nDictionary = _map[index];

            return Convert.ToChar(nDictionary).ToString();
        }

        /// <summary>
        /// Finds the position of the first character of ch in the rotated table; a character not in
        /// the table also gives 0, the same result as a match in the first slot.
        /// </summary>
        private static int LookupDictionary(string ch)
        {
            int index = 0;

            byte[] val = Encoding.ASCII.GetBytes(ch);

            for (int i = 0; i < _map.Length; i++)
            {
                if (_map[i] == val[0])
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        private static string NumbertoDictionary(string num)
        {
            return LookupDictionary(num).ToString();
        }

        /// <summary>
        /// Passes each character through Utility.HexToDec and emits the rotated-table letter at
        /// that position, giving one letter per input character.
        /// </summary>
        private static string StringtoDictionary(string plaintext)
        {
            string strReturn = string.Empty;

            for (int index = 0; index < plaintext.Length; index++)
            {
                string text  = plaintext.Substring(index, 1);
                int nSymbole = Utility.HexToDec(text);
                strReturn   += LookupDictionary(nSymbole);
            }

            return strReturn;
        }

        /// <summary>
        /// Reverses StringtoDictionary by finding each letter's position in the rotated table and
        /// converting it with Utility.DecToHex. The input comes back only if _map has the same
        /// rotation that was used for encoding.
        /// </summary>
        private static string DictionarytoString(string ciphertext)
        {
            string strReturn = string.Empty;

            for (int index = 0; index < ciphertext.Length; index++)
            {
                string text  = ciphertext.Substring(index, 1);
                int    nIndex= LookupDictionary(text);
                strReturn   += Utility.DecToHex(nIndex);
            }

            return strReturn;
        }
        /// <summary>
        /// SerialNumber를 암호화할 때 파라미터로 난수를 생성한다.
        /// </summary>
        /// <param name="targetText">SerialNumber</param>
        /// <param name="randomVal">난수 - 암호화의 파라미터로 줄 난수</param>
        /// <param name="cipherText">암호화 결과 값</param>
        /// <returns>암호화 성공여부</returns>
        public static bool DicEncryptHex(string targetText, out int randomVal, out string cipherText)
        {
            cipherText = string.Empty;
            randomVal = -1;

            try
            {
                // Must come before getDictionary; otherwise the new rotation would be added on top
                // of the previous call's rotation.
                initalDictionary();

                // 1. Get the Random.
                randomVal = Utility.GetRandomValue(1, _map.Length);
                Console.WriteLine("* Random Value: {0}", randomVal);
                // 2. Applying the random to target Integer
                getDictionary(randomVal);

                // 3. Change target from base to source base
                cipherText = StringtoDictionary(targetText);
                Console.WriteLine("Target Text to Dictionary: {0}, CipherText: {1}", targetText, cipherText);
            }
            catch (Exception)
            {
                // Any failure, such as an index outside the table, gives false; randomVal may
                // already hold the chosen rotation.
                return false;
            }

            return true;
        }

        /// <summary>
        /// SerialNumber 복호화
        /// </summary>
        /// <param name="cipherText">SerialNumber</param>
        /// <param name="randomVal">난수 - 원본을 구하기 위해 카파의 Random값을 이용한다</param>
        /// <param name="plainText">출력값 - 복호화된 Serial Number</param>
        /// <returns>복호화 결과</returns>
        public static bool DicDecryptHex(string cipherText, int randomVal, out string plainText)
        {
            plainText    = string.Empty;

            try
            {
                // Rebuilding the table and rotating it by the caller's randomVal recreates the
                // exact table DicEncryptHex used, which DictionarytoString needs.
                initalDictionary();

                // 2. Applying the random to target Integer
                getDictionary(randomVal);

                Console.WriteLine("CipherText: {0}", cipherText);

                plainText = DictionarytoString(cipherText); 

                Console.WriteLine("CipherText in dictionary to string: {0}", plainText);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
 
        /// <summary>
        /// SerialNumber를 파라미터로 받은 난수를 이용하여 암호화 한다.
        /// </summary>
        /// <param name="serialNumber">Serial Number - 암호화할 일련번호</param>
        /// <param name="randomVal">Random Value - 암호화 변수로 난수</param>
        /// <param name="cipherText">암호화 결과</param>
        /// <returns>암호화 성공여부</returns>
        public static bool EncryptSerialNumber(string serialNumber, int randomVal, out string cipherText)
        {
            bool ret = false;
            cipherText = string.Empty;

            try
            {
                // Uses the caller's rotation, so the serial letters come from the same table as
                // the data part of the key code.
                initalDictionary();

                // 2. Applying the random to target Integer
                getDictionary(randomVal);

                // Splits the serial into two-character groups counted from the end: "123456"
                // becomes "-12-34-56" and "12345" becomes "1-23-45".
                string key = serialNumber;
                int newline = 2; // Serial Number

                // hyphen
                for (int offset = serialNumber.Length - newline; offset >= 0; offset -= newline)
                {
                    key = key.Insert(offset, "-");
                }

                // A leading hyphen produces an empty first piece, which fails TryParse and adds
                // nothing.
                string[] arrInput = key.Split('-');

                string strInput = string.Empty;

                for (int index = 0; index < arrInput.Length; index++)
                {
                    key = arrInput[index];

                    // A numeric pair such as "12" is replaced by Utility.DecToHex(12); any other
                    // piece is kept as it is.
                    int n = 0;
                    if (int.TryParse(key, out n)) // Added - Serial Number에 숫자만 포함된 경우
                        strInput += Utility.DecToHex(n);
                    else
                        strInput += key;
                }



                string strKey = string.Empty;

                // Each byte of the combined string becomes one digit and then one rotated-table
                // letter, so the output has one letter per character of strInput.
                byte[] baterm = Encoding.ASCII.GetBytes(strInput);

                for (int index = 0; index < baterm.Length; index++)
                {
                    byte val = baterm[index];
                    key = Convert.ToChar(val).ToString();

                    // 알파벳일때
                    if (val > 64) // 'A'
                    {
                        // Characters above '@' use their offset from 'A' modulo 16: 'C' gives 2,
                        // and 'Q' gives 0, the same as 'A'.
                        key = Utility.DecToHex((val - 65) % 16);
                        strKey += StringtoDictionary(key);
                    }
                        // 숫자, 특수기호 일때
                    else
                    {
                        // Digits '0'..'9' give 0..9.
                        key = Utility.DecToHex(val - 48);
                        strKey += StringtoDictionary(key);
                    }
                }

                cipherText = strKey;

                ret = true;
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// DicEncryptHex picks the rotation and encodes plaintext with it. EncryptSerialNumber
        /// resets the table and applies the same rotation to publicKey, so both parts use the same
        /// letters, and the rotation itself is stored as a letter of the unrotated table.
        /// </summary>
        public static bool EncryptKeyCode(string plaintext, string publicKey, out string cipherText)
        {
            bool ret = false;

            cipherText = plaintext; // Save to plaintext because if this function is fail then the result is plaintext.
            try
            {
                // Step1 : Apply to Seed number using Random value.
                int randomVal = -1;
                string strRandom = string.Empty;
                string strData = string.Empty;

                string encryptedSerial;

                // Create a kind of Seed number
                ret = DicEncryptHex(plaintext, out randomVal, out strData);

                if (!ret) return false;

                // Step2 : Get the Alphabet
                ret = NumberToAlphabet(randomVal, out strRandom);

                Console.WriteLine("Convert random number to Alphabet : {0}", strRandom);

                if (!ret) return false;

                // Step3 : Encrypt the Serial number.
                ret = EncryptSerialNumber(publicKey, randomVal, out encryptedSerial);

                Console.WriteLine("Encrypt serial number - NO.{0}, EncryptedText: {1}", publicKey, encryptedSerial);

                if (!ret) return false;

                // Step4 : Merge string
                cipherText = strRandom + strData + encryptedSerial;

                Console.WriteLine("CipherText=Random+LicText+SerialText : {0}", cipherText);

                if (_useStrongCode)
                {
                    CompressKeyCode(ref cipherText);

                    Console.WriteLine("CompressKeyCode: {0}", cipherText);

                    cipherText = ObfuscateKeyCode(cipherText);
                }
                ret = true;
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// 인코딩된 KeyCode를 원본 KeyCode와 SerialNumber로 변환
        /// </summary>
        /// <param name="cipherText">암호화된 스트링</param>
        /// <param name="randomVal">암호화에 사용된 난수</param>
        /// <param name="serialNumber">시리얼넘버</param>
        /// <param name="plaintext">암호화하지 않은 스트링</param>
        /// <returns></returns>
        public static bool DecryptKeyCode(string cipherText, out int randomVal, out string serialNumber, out string plaintext)
        {
            // Expects the layout EncryptKeyCode produces: one rotation letter, then 15 encoded
            // plaintext letters, then the encoded serial.
            bool ret = false;
            plaintext = string.Empty;
            serialNumber = string.Empty;
            randomVal = -1;

            Console.WriteLine("* CipherText: {0}", cipherText);

            try
            {
                String strEncrypted = string.Empty;

                if (_useStrongCode)
                {
                    // SubtractKeyCode must run first, because the GUID characters were interleaved
                    // after compression.
                    cipherText = SubtractKeyCode(cipherText);
                    DecompressKeyCode(ref cipherText);
                }

                ret = AlphabetToNumber(cipherText.Substring(0, 1), out randomVal);
                Console.WriteLine("Convert random alphabet to number: {0} --> {1}", cipherText.Substring(0, 1), randomVal);

                if (!ret) return false;

                // The fixed length of 15 only lines up if the plaintext encoded to exactly 15
                // letters, one per character.
                strEncrypted = cipherText.Substring(1, 15);
                ret = DicDecryptHex(strEncrypted, randomVal, out plaintext);

                if (!ret) return false;

                // The serial part is returned in its table-letter form; it is not decoded here.
                serialNumber = cipherText.Substring(16);

                Console.WriteLine("Serial number: {0}", serialNumber);
                ret = true;
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// plaintext를 AES 알고리즘(Rijndael)을 이용하여 암호화한 후, Base64 형식으로 변환
        /// </summary>
        /// <param name="plaintext">암호화 전 문자열</param>
        /// <returns>AES 알고리즘으로 암호화한 문자열(Base64 형식</returns>
        public static string Encrypt(string plaintext, string publicKey)
        {
            // The output is Base64 of a 16-byte random salt, then the IV, then the AES-CBC
            // ciphertext of the UTF-16 plaintext; Decrypt reads the parts back in that order.
            // Unlike Decrypt, this method does not catch exceptions.
            string cipherText = "";

            SymmetricAlgorithm algorithm = new RijndaelManaged();
            algorithm.Mode = CipherMode.CBC;
            algorithm.Padding = PaddingMode.PKCS7;

            // Used as the key length: Rijndael's largest legal key size is 256 bits, which gives
            // 32 bytes.
            int saltSize = algorithm.LegalKeySizes[0].MaxSize / 8;

            byte[] input = Encoding.Unicode.GetBytes(plaintext);

            using (MemoryStream mStream = new MemoryStream())
            {
                // Salt 생성
                byte[] salt = GetRandomBytes(16);
                // The salt and IV are written before the encryptor is attached, so they stay
                // unencrypted at the front of the output.
                mStream.Write(salt, 0, salt.Length);

                string saltString = Encoding.Unicode.GetString(salt);
                Console.WriteLine("Salt is " + saltString);

                // IV 생성
                algorithm.GenerateIV();
                mStream.Write(algorithm.IV, 0, algorithm.IV.Length);

                string ivString = Encoding.Unicode.GetString(algorithm.IV);
                Console.WriteLine("IV is " + ivString);

                // KEY 만들기
                algorithm.Key = GetKey(salt, publicKey, saltSize);

                using (ICryptoTransform encryptor = algorithm.CreateEncryptor())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(mStream, encryptor, CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(input, 0, input.Length);
                        // FlushFinalBlock writes the last padded block; reading mStream before
                        // this call would drop the end of the ciphertext.
                        cryptoStream.FlushFinalBlock();
                        mStream.Flush();

                        byte[] stream = mStream.ToArray();

                        cryptoStream.Close();

                        cipherText = Convert.ToBase64String(stream);
                        Array.Clear(stream, 0, stream.Length);
                    }
                }

                Array.Clear(salt, 0, salt.Length);
            }

            Array.Clear(input, 0, input.Length);
            return cipherText;
        }

        /// <summary>
        /// cipherText를 AES 알고리즘(Rijndael)으로 복호화
        /// </summary>
        /// <param name="cipherText">복호화하기 위한 Base64 형식 문자열</param>
        /// <returns>AES 알고리즘으로 암호화할 전 원본 문자열</returns>
        public static string Decrypt(string cipherText, string publicKey)
        {
            // Any failure, such as invalid Base64, a different publicKey or bad padding, is logged
            // and gives an empty string.
            string plaintext = "";

            try
            {
                SymmetricAlgorithm algorithm = new RijndaelManaged();
                algorithm.Mode = CipherMode.CBC;
                algorithm.Padding = PaddingMode.PKCS7;

                int saltSize = algorithm.LegalKeySizes[0].MaxSize / 8;

                byte[] input = Convert.FromBase64String(cipherText);

                using (MemoryStream mStream = new MemoryStream(input))
                {
                    byte[] salt = new byte[16];
                    byte[] iv = new byte[algorithm.IV.Length];

                    // The salt is read first and the IV next, mirroring Encrypt; the IV array
                    // takes the algorithm's default IV length, 16 bytes for the default 128-bit
                    // block.
                    mStream.Read(salt, 0, salt.Length);

                    string saltString = Encoding.Unicode.GetString(salt);
                    Console.WriteLine("Salt is " + saltString);

                    mStream.Read(iv, 0, iv.Length);

                    string ivString = Encoding.Unicode.GetString(iv);
                    Console.WriteLine("IV is " + ivString);

                    // The same publicKey and salt give the same key bytes, which is what lets this
                    // method match Encrypt.
                    algorithm.Key = GetKey(salt, publicKey, saltSize);

                    algorithm.IV = iv;

                    // The CryptoStream reads the rest of mStream, which now sits just past the
                    // salt and IV.
                    using (CryptoStream cryptoStream = new CryptoStream(mStream, algorithm.CreateDecryptor(), CryptoStreamMode.Read))
                    {
                        byte[] inputBuffer = new byte[input.Length];
                        int read = 0;

                        using (MemoryStream nStream = new MemoryStream())
                        {
                            // Reads until the stream reports 0 bytes; the buffer sized to the
                            // whole input only sets the chunk size.
                            do
                            {
                                read = cryptoStream.Read(inputBuffer, 0, inputBuffer.Length);
                                nStream.Write(inputBuffer, 0, read);
                            }
                            while (read > 0);

                            cryptoStream.Close();

                            byte[] innerStream = nStream.ToArray();

                            nStream.Close();

                            plaintext = Encoding.Unicode.GetString(innerStream);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.WriteException(ex);
                plaintext = string.Empty;
            }

            return plaintext;
        }
        /// <summary>
        /// length 길이 만큼 난수 생성
        /// </summary>
        /// <param name="length">생성할 난수(바이트 단위) 길이</param>
        /// <returns>난수 바이트 배열</returns>
        private static byte[] GetRandomBytes(int length)
        {
            // Fills the buffer from RandomNumberGenerator, so each Encrypt call gets a new salt.
            RandomNumberGenerator rng = RandomNumberGenerator.Create();
            byte[] buffer = new byte[length];

            rng.GetBytes(buffer);

            return buffer;
        }
        /// <summary>
        /// publicKey와 Salt로부터 keyLength 바이트 길이의 키를 만들어 냄
        /// </summary>
        /// <param name="salt">키 생성에 사용할 Salt</param>
        /// <param name="publicKey">키 생성에 사용할 문자열</param>
        /// <param name="keyLength">만들어낼 바이트 숫자</param>
        /// <returns>키를 바이트 배열로 만든 것</returns>
        private static byte[] GetKey(byte[] salt, string publicKey, int keyLength)
        {
            // Derives keyLength bytes from publicKey and salt with PasswordDeriveBytes; the same
            // inputs give the same bytes.
            byte[] Key;
            PasswordDeriveBytes keyGen = new PasswordDeriveBytes(publicKey, salt);

            Key = keyGen.GetBytes(keyLength);

            return Key;
        }

        /// <summary>
        /// Prefixes one hex digit for the count g of GUID characters, then alternates source and
        /// GUID characters. When the GUID characters run out, the rest of the source follows; when
        /// the source runs out, the rest of the GUID follows. g is 31 minus the source length,
        /// capped at 15. A 20-character source gets 11 GUID characters, the prefix DecToHex(11),
        /// eleven pairs and the last nine source characters: 1 + 22 + 9 = 32 characters.
        /// </summary>
        private static string ObfuscateKeyCode(string srcText)
        {
            int nSource = srcText.Length;
            int obCode = (32 - nSource) - 1;    // Hex값을 Dec로 변경하기 때문에 (최대 F최대 15) 16의 자리수를 사용되는 값을 고려함. (2의 배수로)
            string obKeyCode = GetGUIDbyCount((obCode > 15) ? 15 : obCode);

            Console.WriteLine("Get the first {0} bits of GUID : {1}", (obCode > 15) ? 15 : obCode, obKeyCode);

            string keycodeLength = Utility.DecToHex(obKeyCode.Length);

            Console.WriteLine("Convert length of obCode {0} to Hex:{1} ", obKeyCode.Length, keycodeLength);
            Console.WriteLine("Number of source Text {0}, Text:{1} ", nSource, srcText);

            int nLength = 0;
            while (nLength < nSource)
            {
                string source = srcText.Substring(nLength, 1);
                string appenedCode = obKeyCode.Substring(nLength, 1);

                nLength++;

                // Checked after the increment, so with g GUID characters exactly g pairs are
                // written before the source tail is added.
                if (nLength >= obKeyCode.Length)
                {
                    keycodeLength = keycodeLength + source + appenedCode + srcText.Substring(nLength);

                    Console.WriteLine("Mixed key code: {0}, append the last: {1}", keycodeLength, srcText.Substring(nLength));

                    break;
                }
                else if (nLength >= srcText.Length)
                {
                    keycodeLength = keycodeLength + source + appenedCode + obKeyCode.Substring(nLength);
                    break;
                }
                else
                {
                    keycodeLength = keycodeLength + source + appenedCode;
                }
            }

            Console.WriteLine("* KeyCode: {0}, length: {1}", keycodeLength, keycodeLength.Length);

            return keycodeLength;
        }

        private static string SubtractKeyCode(string srcText)
        {
            string result = string.Empty;
            int nCount = 0;

            int index = nCount = Utility.HexToDec(srcText.Substring(0, 1));

            Console.WriteLine("Subtract Key code - Text: {0}, nCount:{1}", srcText.Substring(0, 1), nCount);

            int idx = 1;    // 0번째 character에는 값을 저장해 두었으므로

            while (idx < srcText.Length)
            {
                string source = srcText.Substring(idx, 1);

                if (index == 0)
                {
                    result += srcText.Substring(idx);
                    break;
                }

                result += source;
                idx += 2;       // Source 뿐만아니라 혼합되어 있는 값도 스킵해야 하기 때문에
                index--;
            }

            Console.WriteLine("Subtracted key code : {0}", result);

            return result;
        }

        private static string MakeGUID()
        {
            System.Guid guid = System.Guid.NewGuid();
            return guid.ToString();
        }

        /// <summary>
        /// Returns the first nCount hex digits of a new GUID with hyphens removed, in upper case;
        /// there are 32 digits to take from.
        /// </summary>
        private static string GetGUIDbyCount(int nCount)
        {
            string guid = MakeGUID();
            string obfusKeyResult = guid.Replace("-", "");

            Console.WriteLine("MakeGuid: {0}", obfusKeyResult);

            return obfusKeyResult.Substring(0, nCount).ToUpper();
        }

        /// <summary>
        /// 중복되는 문자가 있는 경우 중복개수 표시
        /// AAABBBCCC --> A3B3C3
        /// </summary>
        /// <param name="keyCode">암호화된 키코드</param>
        private static void CompressKeyCode(ref string keyCode)
        {
            // Writes each character once and follows a run of two or more with its length: "AAB"
            // becomes "A2B" and a trailing "AAA" becomes "A3". A run of ten or more writes a
            // two-digit count.
            int nIdx = 0;
            string results = string.Empty;
            string befSymbol = string.Empty;

            int cntSymbol = 1;

            while (nIdx < keyCode.Length)
            {

                string symbol = keyCode.Substring(nIdx, 1);

                nIdx++;

                if (!string.IsNullOrEmpty(befSymbol))
                {
                    if (befSymbol == symbol)
                    {
                        cntSymbol++;
                        // A run that reaches the end of the string has no later character to flush
                        // it, so its count is written here.
                        if (keyCode.Length == nIdx)
                        {
                            results += cntSymbol.ToString();
                            break;
                        }
                    }
                    else
                    {
                        if (cntSymbol > 1)
                        {
                            results += cntSymbol.ToString();
                            cntSymbol = 1;
                        }
                        results += symbol;
                    }
                }
                else
                    results += symbol;

                befSymbol = symbol;
            }

            keyCode = results;
        }

        /// <summary>
        /// A3B3C3 --> AAABBBCCC
        /// </summary>
        /// <param name="keyCode"></param>
        private static void DecompressKeyCode(ref string keyCode)
        {
            // Reads a character and, if the next character is a digit, repeats the first that many
            // times and consumes the digit, so "A3B" becomes "AAAB". The last character, or one
            // followed by a non-digit, is copied once.
            int nIdx = 0;
            String results = string.Empty;

            while (nIdx < keyCode.Length)
            {
                string symbol = keyCode.Substring(nIdx, 1);
                nIdx++;

                string cntSymbol = string.Empty;

                if (nIdx < keyCode.Length)
                {
                    cntSymbol = keyCode.Substring(nIdx, 1);
                }

                int n = 0;
                if (int.TryParse(cntSymbol, out n))
                {
                    nIdx++;
                    for (int i = 0; i < n; i++)
                    {
                        results += symbol;
                    }

                    // For a count of 0 or 1, the digit itself is also kept after the repeated
                    // characters.
                    if (n <= 1)
                        results += cntSymbol;
                }
                else
                {
                    results += symbol;
                }
            }

            keyCode = results;

            Console.WriteLine("Decompress key code : {0}", keyCode);
        }
    }
}
