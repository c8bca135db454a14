/*
 * One menu row: Code is the page code in Controller.Action form, PageIndex orders the menus,
 * SystemCatalogId ties the menu to a licensed system, and LimitComputer restricts the menu to
 * whitelisted computers.
 */
namespace Evrerel.Core.Models
{
    /// <summary>
    /// 菜单表
    /// </summary>
    public class LeftMenu
    {
        public string Id { get; set; }
        public string? Code { get; set; }
        public string? Name { get; set; }
        public string? Path { get; set; }
        public string? Icon { get; set; }
        public int PageIndex { get; set; }
        public string? ParentMenuId { get; set; }
        public string? SystemCatalogId { get; set; }
        public bool IsLeaf { get; set; }
        /// <summary>
        /// 只允许白名单中的电脑访问
        /// </summary>
        public bool LimitComputer { get; set; }
    }
}
