/*
 * Holds an activation string as a list of "name=value" items and converts between that list and
 * its encrypted form. The constructor decrypts the incoming text right away. The item array is
 * built lazily from the decrypted text by the first accessor that needs it. Every later read, edit
 * or removal works on that array, not on the decrypted string. ToString rebuilds the plain form
 * from the items, and ToEncryptedString runs it through the same two helpers in the reverse order
 * to Decrypt.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Collections;

namespace EvbeDex.Licensing
{
    public class ActivationKey
    {
        private string decryptedKey = "";
        private string encryptedKey = "";

        /// <summary>
        /// Null until LoadKeyItems runs; after that it is the only source for reads, edits and
        /// ToString.
        /// </summary>
        private string[] keyItems;

        /// <summary>
        /// Each key/IV pair configures one of the two helper instances used by Encrypt and Decrypt.
        /// </summary>
        private byte[] Key1 = { 0x10, 0x21, 0x32, 0x43, 0x54, 0x65, 0x76, 0x87 };
        private byte[] IV1 = { 0x18, 0x29, 0x3A, 0x4B, 0x5C, 0x6D, 0x7E, 0x8F };

        private byte[] Key2 = { 0x12, 0x23, 0x34, 0x45, 0x56, 0x67, 0x78, 0x89 };
        private byte[] IV2 = { 0x1A, 0x2B, 0x3C, 0x4D, 0x5E, 0x6F, 0x70, 0x81 };

        public ActivationKey(string key)
        {
            encryptedKey = key;
            // The constructor has no catch, so an exception from decryption propagates to the
            // caller; License catches it and substitutes an empty key.
            decryptedKey = Decrypt(key);
        }

        public string[] KeyItems
        {
            get
            {
                if (keyItems == null)
                    LoadKeyItems();
                // Returns a copy so callers cannot change the stored items except through the
                // indexer or RemoveItem.
                return (string[])keyItems.Clone();
            }
        }

        public string this[string fieldName]
        {
            get
            {
                // Matching is case-insensitive on the name plus "=", so "expirationDate" finds an
                // item stored as "expirationdate=...", while "expiration" does not.
                fieldName = fieldName.ToLowerInvariant() + "=";
                if (keyItems == null)
                    LoadKeyItems();

                foreach (string item in keyItems)
                {
                    if (item.ToLowerInvariant().StartsWith(fieldName))
                    {
                        string[] itemVal = item.Split('=');
                        // An item whose value itself contains "=" splits into more than two parts
                        // and is skipped, so the search goes on and may end with "".
                        if (itemVal.Length == 2)
                        {
                            // For "maxUsers=5" the split gives "maxUsers" and "5", and "5" is
                            // returned after any "@@COMMA" is turned back into a comma.
                            return DecodeValue(itemVal[1]);
                        }
                    }
                }
                // A missing field reads as an empty string, never null.
                return "";
            }
            set
            {
                // Despite the name, true here means no existing item was replaced, so a new one
                // must be appended.
                bool itemFound = true;
                fieldName = fieldName.ToLowerInvariant() + "=";
                if (keyItems == null)
                    LoadKeyItems();
                string item;

                for (int i = 0; i < keyItems.Length; i++)
                {
                    item = keyItems[i].ToLowerInvariant();
                    if (item.StartsWith(fieldName))
                    {
                        // The item is written with the lowercased name, so names set through here
                        // are stored in lowercase.
                        keyItems[i] = fieldName + EncodeValue(value);
                        itemFound = false;
                        break;
                    }
                }

                if (itemFound)
                {
                    ArrayList k = new ArrayList(keyItems);
                    k.Add(fieldName + EncodeValue(value));
                    keyItems = (string[])k.ToArray(typeof(string));
                }
            }
        }

        private string EncodeValue(string val)
        {
            // Commas separate items in the plain text, so a value's commas are swapped out before
            // storing and restored by DecodeValue.
            return val.Replace(",", "@@COMMA");
        }

        private string DecodeValue(string val)
        {
            return val.Replace("@@COMMA", ",");
        }

        public void RemoveItem(string key)
        {
            if (keyItems == null)
                LoadKeyItems();
            ArrayList k = new ArrayList(keyItems);

            key = key.ToLowerInvariant() + "=";
            string item;
            for (int i = 0; i < k.Count; i++)
            {
                // Only the first matching item is removed; the method returns right after, so the
                // indexes into the old array still line up with the list.
                item = keyItems[i].ToLowerInvariant();
                if (item.StartsWith(key))
                {
                    k.RemoveAt(i);
                    keyItems = (string[])k.ToArray(typeof(string));
                    return;
                }
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (keyItems == null)
                LoadKeyItems();

            // This is the prefix LoadKeyItems strips, so ToString output parses back to the same
            // items; for items "a=1" and "b=2" the result is "EvbeDexActivation,a=1,b=2".
            sb.Append("EvbeDexActivation,");
            for (int i = 0; i < keyItems.Length; i++)
            {
                if (i == 0)
                    sb.Append(keyItems[i]);
                else
                    sb.AppendFormat(",{0}", keyItems[i]);
            }
            return sb.ToString();
        }

        public string ToEncryptedString()
        {
            return Encrypt(ToString());
        }

        private void LoadKeyItems()
        {
            // Every occurrence of the prefix is removed, not only a leading one.
            string k = decryptedKey.Replace("EvbeDexActivation,", "");

            // An empty text gives zero items rather than one empty item from Split.
            if (k.Length == 0)
                keyItems = new string[] { };
            else
                keyItems = k.Split(',');

        }

        private string Encrypt(string key)
        {
            string ret;

            Utility.CryptographyHelper crypter1 = new Utility.CryptographyHelper();
            Utility.CryptographyHelper crypter2 = new Utility.CryptographyHelper();

            crypter1.SetKey(Key1, IV1);
            crypter2.SetKey(Key2, IV2);

            // The output of the first helper becomes the input of the second; Decrypt undoes them
            // in reverse order.
            ret = crypter1.EncodeToBase64(key);
            ret = crypter2.EncodeToBase64(ret);

            return ret;

        }

        private string Decrypt(string key)
        {
            // Line breaks are stripped so a key pasted across several lines still decodes.
            string retVal = key.Replace("\r\n", "");

            // Ignore blank strings
            if (key.Length == 0)
                return key;

            Utility.CryptographyHelper crypter1 = new Utility.CryptographyHelper();
            Utility.CryptographyHelper crypter2 = new Utility.CryptographyHelper();

            crypter1.SetKey(Key1, IV1);
            crypter2.SetKey(Key2, IV2);

            // Reverse of Encrypt: the outer layer added by the second helper comes off first.
            retVal = crypter2.DecodeFromBase64(retVal);
            retVal = crypter1.DecodeFromBase64(retVal);

            return retVal;
        }

    }
}
