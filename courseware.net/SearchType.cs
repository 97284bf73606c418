/*
 * Pairs a search type's display name with the database field that a search of that type uses.
 */
namespace courseware.net
{
	/// <summary>
	/// 搜索类型：显示名称和数据库字段
	/// </summary>
	public class SearchType
	{
		private string type;
		private string field;
		public string Type
		{
			get { return type; }
			set { type = value; }
		}
		public string dbField
		{
			get { return field; }
			set { field = value; }
		}
	}
}
