/*
 * Pairs a message text with the Color it is drawn in.
 */
using System.Drawing;

namespace Utilities
{
	public struct ErrMsgStruct
	{
		public string  text;
		public Color   forecolor;
	}
}
