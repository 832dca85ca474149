using ZRM100_Net;

namespace CYNERO
{
    /// <summary>
    /// 盘点目标的公共信息
    /// </summary>
    internal static class InventoryTargetItem
    {
        /// <summary>
        /// The protocol being inventoried, kept in step by InventoryPanel.
        /// </summary>
        public static Protocol Protocol { get; set; }
    }
}
