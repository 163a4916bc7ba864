namespace DBAccess.BRATANIA
{
	/// <summary>
	/// Members get implicit values 0 to 4 in declaration order, so inserting or reordering them
	/// changes their integer values.
	/// </summary>
	public enum EnumSQLCommandOperation
	{
		/// <summary>
		/// 增加
		/// </summary>
		scoAdd,
		/// <summary>
		/// 修改
		/// </summary>
		scoEdit,
		/// <summary>
		/// 删除
		/// </summary>
		scoDelete,
		/// <summary>
		/// 查询符合条件的记录
		/// </summary>
		scoExactQuery,
		/// <summary>
		/// 查询有相同编号的记录
		/// </summary>
		scoQuery,
	}

	/// <summary>
	/// 系统用户数据资料操作
	/// </summary>
	public enum EnumUserOperation
	{
		/// <summary>
		/// 列表
		/// </summary>
		uoBrowse,
		/// <summary>
		/// 增加
		/// </summary>
		uoAdd,
		/// <summary>
		/// 编辑
		/// </summary>
		uoEdit,
	}//enum EnumUserOperation
}
