/*
 * Names one computer that may open the one menu given by LeftMenuId.
 */
namespace Evrerel.Core.Models
{
    /// <summary>
    /// 菜单电脑白名单
    /// </summary>
    public class MenuComputerWhiteList
    {
        public string Id { get; set; }
        public string? LeftMenuId { get; set; }
        public string? ComputerName { get; set; }
    }
}
