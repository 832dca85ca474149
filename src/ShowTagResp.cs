using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZRM100_Net;

namespace CYNERO
{
    /// <summary>
    /// 标签操作结果列表中的一行：标签的最新应答及应答次数
    /// </summary>
    internal class ShowTagResp
    {
        public ShowTagResp(byte kind, TagRespItem resp)
            : this(kind, resp, 0, Util.EmptyArray)
        {
        }

        public ShowTagResp(byte kind, TagRespItem resp, byte length, byte[] data)
        {
            IncCount(resp, length, data);
        }

        public byte[] Code { get; private set; }
        public byte[] PC { get; private set; }
        public byte[] CRC { get; private set; }
        public byte Antenna { get; private set; }
        public byte TagStatus { get; private set; }
        public byte[] Data { get; private set; }
        public int Count { get; private set; }
        public ListViewItem ListViewItem { get; set; }

        public void IncCount(TagRespItem resp)
        {
            IncCount(resp, 0, Util.EmptyArray);
        }

        /// <summary>
        /// Takes the newer answer, with the first length bytes of data, and counts it.
        /// </summary>
        public void IncCount(TagRespItem resp, byte length, byte[] data)
        {
            Code = resp.Code;
            PC = resp.PC;
            CRC = resp.CRC;
            Antenna = resp.Antenna;
            TagStatus = resp.TagStatus;
            Data = new byte[length];
            Array.Copy(data, Data, length);
            Count++;
        }
    }

    /// <summary>
    /// Keys a result row by operation kind and tag code.
    /// </summary>
    internal class RespKey
    {
        public RespKey(byte kind, byte[] code)
        {
            Kind = kind;
            Code = code;
        }

        public byte Kind { get; private set; }
        public byte[] Code { get; private set; }
    }

    internal class RespKeyCompare : IEqualityComparer<RespKey>
    {
        private static readonly TagCodeCompare s_codeCompare = new TagCodeCompare();

        public bool Equals(RespKey x, RespKey y)
        {
            return x.Kind == y.Kind && s_codeCompare.Equals(x.Code, y.Code);
        }

        public int GetHashCode(RespKey obj)
        {
            return obj.Kind * 397 ^ s_codeCompare.GetHashCode(obj.Code);
        }
    }
}
