/*
 * Checks a complete entry, such as a scanned barcode, against the field it is meant for. Numeric
 * field types are checked only by converting the text; any conversion error is caught and counted
 * as invalid. Checksum and string fields are checked character by character and against a maximum
 * length. The message text is written only when the entry fails.
 */
using System;
using M3060.Configuration;

namespace M3060
{
    /// <summary>
    /// Checks a whole entry made outside the keypad keys (a scanned barcode) against the field
    /// and data type it is meant for.
    /// </summary>
    public static class Validation
    {
        /// <summary>
        /// Returns false and sets message when the entry is too long, does not convert to the
        /// field's number type, or holds a character the data type does not allow.
        /// </summary>
        public static bool ValidateEntry(string entry, DATA_TYPE dataType, FIELD_TYPE fieldType, int maxLength, ref string message)
        {
            // Starts out true, so a field type with no case below lets any entry pass.
            bool valid = true;

            // Every Convert call below throws on text it cannot read or on a value out of range,
            // for example "256" for Byte or "" for Int32. The catch turns any of these into false,
            // so no exception reaches the caller.
            try
            {
                switch (fieldType)
                {
                    // The numeric cases only check that the text converts. The result is
                    // discarded, and maxLength is not checked for these types.
                    case FIELD_TYPE.Int32:
                        Convert.ToInt32(entry);
                        break;
                    case FIELD_TYPE.Int16:
                        Convert.ToInt16(entry);
                        break;
                    case FIELD_TYPE.UInt32:
                        Convert.ToUInt32(entry);
                        break;
                    case FIELD_TYPE.UInt16:
                        Convert.ToUInt16(entry);
                        break;
                    case FIELD_TYPE.Byte:
                        Convert.ToByte(entry);
                        break;
                    case FIELD_TYPE.Double:
                        Convert.ToDouble(entry);
                        break;
                    case FIELD_TYPE.Single:
                        Convert.ToSingle(entry);
                        break;
                    // Both checksum types accept digits only, whatever dataType the caller passed.
                    case FIELD_TYPE.Mod10Checksum:
                    case FIELD_TYPE.Mod7Checksum:
                        valid = AllowedCharacters(entry, DATA_TYPE.NUMERIC) && entry.Length <= maxLength;
                        break;
                    case FIELD_TYPE.String:
                        // An empty string passes this case: the character loop never runs, and a
                        // length of 0 is within any non-negative maxLength.
                        valid = AllowedCharacters(entry, dataType) && entry.Length <= maxLength;
                        break;
                }
            }
            catch (Exception)
            {
                valid = false;
            }

            // On success, message keeps whatever the caller put in it.
            if (!valid)
            {
                message = "Invalid entry: " + entry;
            }
            return valid;
        }

        /// <summary>
        /// The characters each data type accepts, as the keypad's entry rules allow them.
        /// </summary>
        private static bool AllowedCharacters(string entry, DATA_TYPE dataType)
        {
            // Returns false at the first character that is not allowed. An empty entry returns
            // true.
            foreach (char c in entry)
            {
                // These ranges cover ASCII only, so accented or other non-ASCII letters fail every
                // letter rule.
                bool digit = (c >= '0' && c <= '9');
                bool upper = (c >= 'A' && c <= 'Z');
                bool lower = (c >= 'a' && c <= 'z');
                bool ok;

                switch (dataType)
                {
                    case DATA_TYPE.ALPHANUM:
                        ok = digit || upper || lower || c == ' ';
                        break;
                    case DATA_TYPE.ALPHA:
                        ok = upper || lower || c == ' ';
                        break;
                    case DATA_TYPE.UPPERALPHANUM:
                        ok = digit || upper || c == ' ';
                        break;
                    case DATA_TYPE.UPPERALPHA:
                        ok = upper || c == ' ';
                        break;
                    case DATA_TYPE.UPPERSTRING:
                        // Only ASCII lowercase is refused here. Digits, punctuation and symbols
                        // all pass.
                        ok = !lower;
                        break;
                    case DATA_TYPE.NUMERIC:
                    case DATA_TYPE.PASSWORD:
                        // Digits only, so a sign or a decimal point, as in "-5" or "1.5", is
                        // refused.
                        ok = digit;
                        break;
                    case DATA_TYPE.WEP:
                        // Only uppercase hex letters are accepted, so "ab12" fails while "AB12"
                        // passes.
                        ok = digit || (c >= 'A' && c <= 'F');
                        break;
                    default:
                        // Any data type without a case here, such as STRING, accepts every
                        // character.
                        ok = true;
                        break;
                }

                if (!ok)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
