namespace KeyBoard
{
	/// <summary>
	/// 操作子的優先級別
	/// </summary>
	public enum OperatorPriority
	{
		/// <summary>
		// 0   operand
		/// </summary>
		P0,

		/// <summary>	
		// 1   ( )
		/// </summary>
		P1,
	
		/// <summary>	
		// 2   * /
		/// </summary>
		P2,
	
		/// <summary>	
		// 3   + -
		/// </summary>
		P3,

		/// <summary>
		// 4   < >
		/// </summary>
		P4,
	
		/// <summary>	
		// 5   =
		/// </summary>
		P5,
	
		/// <summary>
		/// 6   函式
		/// </summary>
		P6,
		
		/// <summary>
		// 7   乘方
		/// </summary>
		P7,

		/// <summary>
		/// 8  代表其他符號
		/// </summary>
		Unknown
	}
}
