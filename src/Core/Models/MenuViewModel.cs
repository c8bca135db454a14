/*
 * Menu node for display, built from a MenuView, that adds a child list and a visibility flag. The
 * copying constructor takes the identity, path, permission and catalog fields and starts the node
 * hidden; both constructors leave SubMenus null until it is assigned.
 */
using System.Collections.Generic;

namespace Evrerel.Core.Models
{
    /// <summary>
    /// 菜单视图模型
    /// </summary>
    public class MenuViewModel: MenuView
    {
        public MenuViewModel()
        {
            
        }

        public bool IsVisable { get; set; }

        public MenuViewModel(MenuView mView)
        {
            Id = mView.Id;
            Code = mView.Code;
            Icon = mView.Icon;
            IsActive = mView.IsActive;
            IsLeaf = mView.IsLeaf;
            Name = mView.Name;
            PageIndex = mView.PageIndex;
            ParentMenuId = mView.ParentMenuId;
            Path = mView.Path;
            Permission = mView.Permission;
            SystemCatalogId = mView.SystemCatalogId;
            IsVisable = false;
        }
        /// <summary>
        /// 下级菜单
        /// </summary>
        public IEnumerable<MenuViewModel> SubMenus {
            get;set;
        }
    }
}
