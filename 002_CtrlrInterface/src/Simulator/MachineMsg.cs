/*
 * Holds one message exchanged with the simulator as a command code, a numeric tag and free text,
 * and converts it to and from a single space-separated line. Encode writes "command tag text\n",
 * and Decode splits such a line back into the three parts, keeping every space inside the text.
 * The other decoders then parse that text further: its first token as an ErrorCode, or its tokens
 * as a named work offset or as up to nine axis values.
 */
using System;
using System.Globalization;
using Utilities.Kinematics;
using Utilities;
using Utilities.LogFileOutput;

namespace CtrlrInterface.Simulator
{
    public class MachineMsg
    {
        #region Constructors
        public MachineMsg(CommFunc cmd, int tag, string msg)
        {
            m_CmdId = cmd; m_Tag = tag; m_Text = msg;
        }
        public MachineMsg(MachineMsg msg)
        {
            m_CmdId = msg.m_CmdId; m_Tag = msg.m_Tag; m_Text = msg.m_Text;
        }
        public MachineMsg()
        {
            m_CmdId = CommFunc.noFunc; m_Tag = 0; m_Text = "";
        }
        ~MachineMsg()
        {
        }
        #endregion Constructors

        #region Public
        public string Encode()
        {
            // The command is written as its integer value; command 3, tag 17 and text "ok" give "3
            // 17 ok\n".
            return (((int)m_CmdId).ToString() + " " + m_Tag.ToString() + " " + m_Text + "\n");
        }
        /// <summary>
        /// All three fields are cleared first, so a failed decode leaves an empty message. An empty
        /// input throws at input[0].
        /// </summary>
        public bool Decode(string input)
        {
            bool retval = false;
            string back = "";
            string front = "";
            string text = "";
            m_Tag = 0; m_CmdId = CommFunc.noFunc; m_Text = "";
            int iter = 0, fldcnt = 0;

            bool space = true;
            // A leading space starts the count at -1, so the first non-space run still becomes
            // field 0.
            if (input[0] != ' ') space = false; else fldcnt = -1;
            while (iter < input.Length)
            {
                char val = input[iter];
                if (val != ' ' && space)
                {
                    if (fldcnt < 2) { fldcnt++; space = false; }
                }
                else if (val == ' ' && space == false)
                {
                    space = true;
                }
                // Once fldcnt reaches 2, every character is kept, spaces included: "3 17 ok 5"
                // gives front "3", back "17" and text "ok 5". The newline that Encode appends is
                // not a space, so it stays at the end of the text.
                if (val != ' ' || fldcnt == 2)
                {
                    if (fldcnt == 0) { front += val.ToString(); }
                    else if (fldcnt == 1) { back += val.ToString(); }
                    else { text += val.ToString(); }
                }
                iter++;
            }
            // Success needs non-empty command and tag text; the ok flags from parsing are not
            // checked.
            if (front.Length > 0 && back.Length > 0)
            {
                bool ok;
                m_CmdId = (CommFunc)(NCConvert.StringToInt(front, out ok));
                m_Tag = NCConvert.StringToInt(back, out ok);
                m_Text = text;
                if (fldcnt >= 1) retval = true;
            }
            return retval;
        }

        public ErrorCode GetResponseCode()
        {
            char[] delimitChars = { ' ' };
            bool ok;
            // Reads only the first space-separated token of Text, so "0 done" yields ErrorCode
            // value 0.
            return (ErrorCode)NCConvert.StringToInt(m_Text.Split(delimitChars)[0], out ok);
        }

        public bool DecodeWorkOffset(ref string name, ref double[] wkoffset)
        {
            bool retval = false;
            char[] delimitChars = { ' ' };
            int ii = 1;

            string[] fields = m_Text.Split(delimitChars);
            int cnt = fields.GetLength(0);
            if (cnt > 10) cnt = 10;
            name = fields[0];
            IFormatProvider invC = System.Globalization.CultureInfo.InvariantCulture;
            for (ii = 1; ii < cnt; ii++)
                wkoffset[ii - 1] = Convert.ToDouble(fields[ii], invC);
            if (ii == cnt) retval = true;
            return retval;
        }

        /// <summary>
        /// Field 0 is skipped, and fields 1 to 9 go to axis indexes 0 to 8, the same range as XAXIS
        /// to CAXIS in MachineConstants.
        /// </summary>
        public bool DecodeAxes(ref MachineAxes Axes)
        {
            bool retval = false;
            char[] delimitChars = { ' ' };
            int ii = 1;

            string[] fields = m_Text.Split(delimitChars);
            int cnt = fields.GetLength(0);
            if (cnt > 10) cnt = 10;
            IFormatProvider invC = System.Globalization.CultureInfo.InvariantCulture;
            
            Bugout.WriteFile(DebugLevels.Error, "Decode Axes Working On [" + m_Text + "]", false);

            for (ii = 1; ii < cnt; ii++)
            {
                double val = Convert.ToDouble(fields[ii], invC);
                Axes.SetAxis(ii - 1, val);
            }
            if (ii == cnt) retval = true;
            return retval;
        }
        #endregion Public

        #region Properties
        public CommFunc Command
        {
            get { return m_CmdId; }
            set { m_CmdId = value; }
        }
        public int Tag
        {
            get { return m_Tag; }
            set { m_Tag = value; }
        }
        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
        #endregion Properties

        #region Private Members
        public CommFunc m_CmdId; // the command issued
        public int m_Tag; // unique tag generated for every request (returned in message when response is made)
        // since all messages generated might be returned in order of request.
        public string m_Text;
        #endregion Private Members
    }
}
