/*
 * Parses the channel part of the privilege string sent at login into three flags.
 */
namespace FensaNia
{
    /// <summary>
    /// 登录用户的通道权限。8030 返回的功能权限串为 YN 串，多段以冒号分隔，第一段依次为 Admin、Designer、Monitor 通道。
    /// </summary>
    public class CIRPrivileges
    {
        public bool Admin_pri;
        public bool Designer_pri;
        public bool Monitor_pri;

        public void loadChannelPrivilege(string privilege)
        {
            // Only the first colon-separated segment is read. "YNY:..." gives Admin true, Designer
            // false, Monitor true. A segment that is missing or too short leaves the flags for the
            // absent positions false.
            string channel = privilege.base_GetValue(':', 1) ?? string.Empty;
            Admin_pri = channel.Length > 0 && channel[0] == 'Y';
            Designer_pri = channel.Length > 1 && channel[1] == 'Y';
            Monitor_pri = channel.Length > 2 && channel[2] == 'Y';
        }
    }
}
