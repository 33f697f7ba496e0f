/*
 * Lists the token kinds of a keypad expression and the four results of comparing two operator
 * priorities; PhraseType numbers follow declaration order except where a value is pinned.
 */
namespace KeyBoard
{
	/// <summary>
	/// PhraseType 的摘要說明
	/// </summary>
	public enum PhraseType 
	{
		unknown,    // 未知
		ln,			// ln         函式
		abs,		// abs        函式
		/// <summary>
		/// Pinned to 4, so 3 names no token and mtin and sqrt follow as 5 and 6.
		/// </summary>
		pow = 4,	// )^y        函式
		mtin,		// *10^       函式
		sqrt,		// sqrt       函式
		/// <summary>
		/// Restarts at 9, leaving 7 and 8 unused.
		/// </summary>
		sin = 9,	// sin        函式
		cos,		// cos        函式
		asin,		// asin       函式
		acos,		// acos       函式
		tg,			// tg         函式
		/// <summary>
		/// Pinned to 15, skipping 14; the rest count up from here, so number is 26 and sharp 27.
		/// </summary>
		atg = 15,	// atg        函式
		intm,		// int        函式
		plus,		// +          函式
		minus,		// -          函式
		mutiple,	// *          函式
		divide,		// /          函式
		leftbracket,// (          函式
		rightbracket,// )         函式
		ans,		// ans
		e,			// e
		pi,			// pi
		number,		// number     數字
		sharp       //#          表示不知符號為何進行的符號
	}
	/// <summary>
	/// 道比較函數的回傳值
	/// </summary>
	public enum PriorityCmpType
	{
		/// <summary>
		/// P0  && Px  未知
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// P1  > P2,P3,P4,P5  較優先
		/// </summary>
		Higher = 1,

		/// <summary>
		/// P1  < P2,P3,P4,P5 (          較不優先
		/// </summary>
		Lower = 2,

		/// <summary>
		/// 相等   pi 與 ) 這類
		/// </summary>
		Equal = 3
	}
}
