/*
 * Gives a menu its name in one language, e.g. m1 is Home in en.
 */
namespace Evrerel.Core.Models
{
    /// <summary>
    /// 菜单的多语言名称
    /// </summary>
    public class MultiLanguage
    {
        public string Id { get; set; }
        public string? LeftMenuId { get; set; }
        public string? Language { get; set; }
        public string? Name { get; set; }
    }
}
