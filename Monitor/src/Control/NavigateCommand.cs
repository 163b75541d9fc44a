/*
 * Declares refresh, go-back, go-forward and query commands derived from CommandBase. Each
 * RunWithReport override here has an empty body and ignores its parameter, so running any of them
 * changes nothing through this code.
 */
using System.Net.Mime;
using System.Windows;
using System.Windows.Controls;
using CIRComm;
using ZalteVex;
using FensaNia;
using Monitor.UI;
using CIRUI;

namespace Monitor.Control
{
	/// <summary>
	/// 命令：刷新
	/// </summary>
	class RefreshCommand : CommandBase
	{
		public override void RunWithReport(object param)
		{
		}
	}

	/// <summary>
	/// 命令：后退浏览
	/// </summary>
	class GoBackCommand : CommandBase
	{
		public override void RunWithReport(object param)
		{
		}
	}

	/// <summary>
	/// 命令：前进浏览
	/// </summary>
	class GoAheadCommand : CommandBase
	{
		public override void RunWithReport(object param)
		{
		}
	}
    
    /// <summary>
	/// 命令：查询
	/// </summary>
	class QueryCommand : CommandBase
	{
		public override void RunWithReport(object param)
		{
		}
	}
}
