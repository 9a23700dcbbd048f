/*
 * Accepts only digits and grows the text into the shape "(ddd) ddd-dddd", adding brackets, the
 * space and the dash as digits arrive. Each new digit is appended to the end of the text whatever
 * caret position comes in. The loop walks i from 0 up to the current length; only the step where i
 * equals the length adds text, while every step sets pos, so pos ends at the value of that last
 * step.
 */
using UnityEngine;

namespace TMPro
{
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        override public char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");

            // A non-digit returns 0 and leaves text and pos untouched.
            if (ch < '0' || ch > '9')
            {
                return (char)0;
            }

            int length = text.Length;

            // Once the text has 14 or more characters, no case matches the last step, so nothing
            // is appended and pos ends at 14.
            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    // Empty text plus "5" becomes "(5" with the caret at 2.
                    case 0:
                        if (i == length)
                        {
                            text = "(" + ch;
                        }

                        pos = 2;
                        break;
                    case 1:
                        if (i == length)
                        {
                            text += ch;
                        }

                        pos = 2;
                        break;
                    case 2:
                        if (i == length)
                        {
                            text += ch;
                        }

                        pos = 3;
                        break;
                    // The third digit also closes the area code: "(12" plus "3" becomes "(123) "
                    // with the caret at 6.
                    case 3:
                        if (i == length)
                        {
                            text += ch + ") ";
                        }

                        pos = 6;
                        break;
                    // Cases 4 and 5 only fire when the text stops partway through ") ", and they
                    // add the missing separator before the digit.
                    case 4:
                        if (i == length)
                        {
                            text += ") " + ch;
                        }

                        pos = 7;
                        break;
                    case 5:
                        if (i == length)
                        {
                            text += " " + ch;
                        }

                        pos = 7;
                        break;
                    case 6:
                        if (i == length)
                        {
                            text += ch;
                        }

                        pos = 7;
                        break;
                    case 7:
                        if (i == length)
                        {
                            text += ch;
                        }

                        pos = 8;
                        break;
                    // The sixth digit adds the dash as well: "(123) 45" plus "6" becomes "(123)
                    // 456-" with the caret at 10.
                    case 8:
                        if (i == length)
                        {
                            text += ch + "-";
                        }

                        pos = 10;
                        break;
                    case 9:
                        if (i == length)
                        {
                            text += "-" + ch;
                        }

                        pos = 11;
                        break;
                    case 10:
                        if (i == length)
                        {
                            text += ch;
                        }

                        pos = 11;
                        break;
                    case 11:
                        if (i == length)
                        {
                            text += ch;
                        }

                        pos = 12;
                        break;
                    case 12:
                        if (i == length)
                        {
                            text += ch;
                        }

                        pos = 13;
                        break;
                    // The tenth digit completes the 14-character form, for example "(123)
                    // 456-7890".
                    case 13:
                        if (i == length)
                        {
                            text += ch;
                        }

                        pos = 14;
                        break;
                }

            }

            return ch;
        }
    }
}
