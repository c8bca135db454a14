/*
 * Plain data shapes for menus. LeftMenuView and LeftMenuViewModel are trees that nest their
 * children in SubMenus, and the former also carries a DLevel number; LeftMenuViewModelOrg is flat
 * and records its parent through ParentMenuId and its depth in MenuLevel instead of nesting.
 */
using System.Collections.Generic;

namespace Evrerel.Core.Common
{
    public class LeftMenuView
    {
        public string? Id { get; set; }

        public string? Path { get; set; }
        public string? MobilePath { get; set; }
        public string? Name { get; set; }

        public int PageIndex { get; set; }
        public bool IsActive { get; set; }
        public bool IsLeaf { get; set; }
        public string? Icon { get; set; }
        public string? Code { get; set; }

        public int DLevel { get; set; }

        /// <summary>
        /// Null when no children are assigned, since the property has no default list.
        /// </summary>
        public List<LeftMenuView>? SubMenus { get; set; }
    }
    /// <summary>
    /// 前端使用的
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    public class LeftMenuViewModel
    {
        /// <summary>
        /// The NotMapped attribute on this class keeps Entity Framework Core from mapping it to a
        /// database table.
        /// </summary>
        public string? Id { get; set; }

        public string? Path { get; set; }
        public string? MobilePath { get; set; }
        public string? Name { get; set; }

        public int PageIndex { get; set; }
        public bool IsActive { get; set; }
        public bool IsLeaf { get; set; }
        public string? Icon { get; set; }
        public string? Code { get; set; }

        public List<LeftMenuViewModel>? SubMenus { get; set; }
    }

    public class LeftMenuViewModelOrg
    {
        public string? Id { get; set; }

        public string? Code { get; set; }
        public string? Path { get; set; }
        public string? MobilePath { get; set; }
        public string? Name { get; set; }

        public int PageIndex { get; set; }
        public int MenuLevel { get; set; }
        public string? ParentMenuId { get; set; }
        public string? Icon { get; set; }
        public bool IsActive { get; set; }



    }
}
