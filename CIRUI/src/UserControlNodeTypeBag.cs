/*
 * Plain property bags that pair a list of users or user groups with an info string, plus one that
 * holds only a privilege string.
 */
using System.Collections.Generic;

using ZalteVex;

namespace CIRUI
{
	/// <summary>
	/// 任务操作类型类包
	/// </summary>
	public class OwnersValueTran
	{
		public List<CData_User> UserList
		{get;set;}
		
		public string UserInfo
		{get;set;}
	}
	
	public class PrivilegeValueTran
	{
		public string PrivilegeInfo
		{get;set;}
	}
	
	public class UserGroupsValueTran
	{
		public List<CData_Group> UserGroupList
		{get;set;}
		
		public string UserGroupsInfo
		{get;set;}
	}
}
