using System;
using System.Collections.Generic;
using ZRM100_Net;

namespace CYNERO
{
    /// <summary>
    /// 盘点列表中的一个标签：编码及各天线的读取次数
    /// </summary>
    public class ShowTagItem
    {
        private readonly int[] m_arrCounts = new int[4];

        public ShowTagItem(TagItem item)
        {
            Code = item.Code;
            PC = item.PC;
            CRC = item.CRC;
            IncCount(item);
        }

        public byte[] Code { get; private set; }
        public byte[] PC { get; private set; }
        public byte[] CRC { get; private set; }
        public short Rssi { get; private set; }
        public byte Channel { get; private set; }

        /// <summary>
        /// Counts a read on the item's antenna (1 to 4) and keeps its RSSI and channel.
        /// </summary>
        public void IncCount(TagItem item)
        {
            m_arrCounts[item.Antenna - 1]++;
            Rssi = item.Rssi;
            Channel = item.Channel;
        }

        /// <summary>
        /// The reads per antenna, "n1/n2/n3/n4".
        /// </summary>
        public string CountsToString()
        {
            return String.Join("/", m_arrCounts);
        }

        public override string ToString()
        {
            return Util.HexArrayToString(Code);
        }
    }

    /// <summary>
    /// Compares tag codes by their bytes.
    /// </summary>
    internal class TagCodeCompare : IEqualityComparer<byte[]>
    {
        public bool Equals(byte[] x, byte[] y)
        {
            if (x == null || y == null || x.Length != y.Length)
            {
                return x == y;
            }
            for (int i = 0; i < x.Length; i++)
            {
                if (x[i] != y[i])
                {
                    return false;
                }
            }
            return true;
        }

        public int GetHashCode(byte[] obj)
        {
            int hash = 17;
            foreach (byte b in obj)
            {
                hash = hash * 31 + b;
            }
            return hash;
        }
    }
}
