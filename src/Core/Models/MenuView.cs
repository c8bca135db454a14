/*
 * One menu as listed for the user: Permission holds the rights, and in the tests IsActive is true
 * only for the menu whose code is the current page.
 */
namespace Evrerel.Core.Models
{
    /// <summary>
    /// 用户菜单视图
    /// </summary>
    public class MenuView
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
        public int Permission { get; set; }
        public bool IsActive { get; set; }
    }
}
