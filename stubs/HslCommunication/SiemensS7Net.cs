// 替代品：代替 HslCommunication 库（此处取不到该包），只实现窗体调用的西门子 S7 读写。
// Stands in for HslCommunication: the S7 client calls the form makes, spoken over ISO-on-TCP
// (RFC 1006) to port 102 of the PLC. A PLC that can't be reached gives IsSuccess false.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace HslCommunication
{
    /// <summary>
    /// 操作结果
    /// </summary>
    public class OperateResult
    {
        public bool IsSuccess { get; set; }

        public string Message { get; set; } = "";
    }

    /// <summary>
    /// 带内容的操作结果
    /// </summary>
    public class OperateResult<T> : OperateResult
    {
        public T Content { get; set; }
    }
}

namespace HslCommunication.Profinet.Siemens
{
    /// <summary>
    /// PLC型号
    /// </summary>
    public enum SiemensPLCS
    {
        S1500
    }

    /// <summary>
    /// 西门子S7协议客户端，一次只处理一个请求
    /// </summary>
    public class SiemensS7Net
    {
        private readonly string ip;
        private readonly object lockObj = new object();
        private bool persistent;
        private Socket client;
        private NetworkStream stream;
        private ushort pduRef;

        /// <summary>
        /// The model argument is ignored and every connection sends the same fixed request; in
        /// HslCommunication the model selects the connection parameters.
        /// </summary>
        public SiemensS7Net(SiemensPLCS plc, string ip)
        {
            this.ip = ip;
        }

        /// <summary>
        /// 长连接：连接保持打开；否则每次读写都连接后关闭
        /// </summary>
        public void SetPersistentConnection()
        {
            persistent = true;
        }

        public OperateResult<bool> ReadBool(string address)
        {
            return Run(() => (Read(Parse(address), 0, 1, true)[0] & 1) == 1);
        }

        public OperateResult<short> ReadInt16(string address)
        {
            return Run(() =>
            {
                byte[] b = Read(Parse(address), 0, 2, false);
                return (short)(b[0] << 8 | b[1]);
            });
        }

        /// <summary>
        /// S7 String：最大长度、实际长度，然后是单字节字符
        /// </summary>
        public OperateResult<string> ReadString(string address)
        {
            return Run(() =>
            {
                int[] a = Parse(address);
                int length = Read(a, 0, 2, false)[1];
                return Encoding.Default.GetString(Read(a, 2, length, false));
            });
        }

        /// <summary>
        /// S7 WString：最大长度字、实际长度字，然后是UTF-16大端字符
        /// </summary>
        public OperateResult<string> ReadWString(string address)
        {
            return Run(() =>
            {
                int[] a = Parse(address);
                byte[] head = Read(a, 0, 4, false);
                return Encoding.BigEndianUnicode.GetString(Read(a, 4, (head[2] << 8 | head[3]) * 2, false));
            });
        }

        public OperateResult Write(string address, short value)
        {
            return Run(() => WriteItem(Parse(address), new byte[] { (byte)(value >> 8), (byte)value }, false));
        }

        public OperateResult Write(string address, ushort value)
        {
            return Write(address, (short)value);
        }

        public OperateResult Write(string address, bool value)
        {
            return Run(() => WriteItem(Parse(address), new byte[] { (byte)(value ? 1 : 0) }, true));
        }

        private OperateResult<T> Run<T>(Func<T> action)
        {
            lock (lockObj)
            {
                try
                {
                    if (client == null)
                    {
                        Connect();
                    }
                    T content = action();
                    if (!persistent)
                    {
                        Close();
                    }
                    return new OperateResult<T> { IsSuccess = true, Content = content };
                }
                catch (Exception ex)
                {
                    Close();
                    return new OperateResult<T> { Message = ex.Message };
                }
            }
        }

        private void Close()
        {
            client?.Close();
            client = null;
        }

        private void Connect()
        {
            // 非阻塞连接，最多等2秒
            client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) { Blocking = false };
            try
            {
                client.Connect(IPAddress.Parse(ip), 102);
            }
            catch (SocketException ex) when (ex.SocketErrorCode == SocketError.WouldBlock || ex.SocketErrorCode == SocketError.InProgress)
            {
            }
            if (!client.Poll(2000000, SelectMode.SelectWrite) || (int)client.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Error) != 0)
            {
                throw new IOException("连接失败 " + ip);
            }
            client.Blocking = true;
            client.ReceiveTimeout = 3000;
            stream = new NetworkStream(client);
            // COTP连接请求：TPDU 1024，本地TSAP 01 00，远程TSAP 03 00（机架0插槽0）
            Send(new byte[] { 0x11, 0xE0, 0, 0, 0, 1, 0, 0xC0, 1, 0x0A, 0xC1, 2, 1, 0, 0xC2, 2, 3, 0 });
            if (Receive()[1] != 0xD0)
            {
                throw new IOException("PLC拒绝连接");
            }
            // 通讯设置：PDU 960
            Job(new byte[] { 0xF0, 0, 0, 1, 0, 1, 0x03, 0xC0 }, new byte[0]);
        }

        /// <summary>
        /// 地址：区域、DB号、字节、位。M100.0、DB504.2.0、V1000（V区即DB1）
        /// </summary>
        private static int[] Parse(string address)
        {
            string[] parts;
            int area = 0x84, db = 1;
            if (address.StartsWith("DB"))
            {
                parts = address.Substring(2).Split('.');
                db = int.Parse(parts[0]);
                parts = new[] { parts[1], parts.Length > 2 ? parts[2] : "0" };
            }
            else if (address[0] == 'M' || address[0] == 'V')
            {
                if (address[0] == 'M')
                {
                    area = 0x83;
                    db = 0;
                }
                parts = (address.Substring(1) + ".0").Split('.');
            }
            else
            {
                throw new FormatException("不支持的地址 " + address);
            }
            return new[] { area, db, int.Parse(parts[0]), int.Parse(parts[1]) };
        }

        /// <summary>
        /// 项地址：12 0A 10 传输尺寸 数量 DB号 区域 位地址
        /// </summary>
        private static byte[] Item(int[] a, int offset, int count, bool bit)
        {
            int address = (a[2] + offset) * 8 + (bit ? a[3] : 0);
            return new byte[] { 0x12, 0x0A, 0x10, (byte)(bit ? 1 : 2), (byte)(count >> 8), (byte)count,
                (byte)(a[1] >> 8), (byte)a[1], (byte)a[0], (byte)(address >> 16), (byte)(address >> 8), (byte)address };
        }

        private byte[] Read(int[] a, int offset, int count, bool bit)
        {
            if (count == 0)
            {
                return new byte[0];
            }
            byte[] data = Job(Concat(new byte[] { 4, 1 }, Item(a, offset, count, bit)), new byte[0]);
            if (data[0] != 0xFF)
            {
                throw new IOException("读取失败，返回码 " + data[0]);
            }
            byte[] result = new byte[count];
            Array.Copy(data, 4, result, 0, count);
            return result;
        }

        private bool WriteItem(int[] a, byte[] value, bool bit)
        {
            int bits = bit ? 1 : value.Length * 8;
            byte[] data = Concat(new byte[] { 0, (byte)(bit ? 3 : 4), (byte)(bits >> 8), (byte)bits }, value);
            if (Job(Concat(new byte[] { 5, 1 }, Item(a, 0, value.Length, bit)), data)[0] != 0xFF)
            {
                throw new IOException("写入失败");
            }
            return true;
        }

        /// <summary>
        /// 发送S7作业并返回应答的数据部分
        /// </summary>
        private byte[] Job(byte[] param, byte[] data)
        {
            pduRef++;
            byte[] head = { 0x32, 1, 0, 0, (byte)(pduRef >> 8), (byte)pduRef,
                (byte)(param.Length >> 8), (byte)param.Length, (byte)(data.Length >> 8), (byte)data.Length };
            Send(Concat(new byte[] { 2, 0xF0, 0x80 }, Concat(head, Concat(param, data))));
            byte[] reply = Receive();
            // 跳过COTP数据头（3字节），S7应答头12字节
            if (reply[4] != 3 || reply[13] != 0 || reply[14] != 0)
            {
                throw new IOException("PLC应答错误");
            }
            int paramLength = reply[9] << 8 | reply[10];
            byte[] result = new byte[reply.Length - 15 - paramLength];
            Array.Copy(reply, 15 + paramLength, result, 0, result.Length);
            return result;
        }

        private void Send(byte[] payload)
        {
            int length = payload.Length + 4;
            stream.Write(Concat(new byte[] { 3, 0, (byte)(length >> 8), (byte)length }, payload), 0, length);
        }

        private byte[] Receive()
        {
            byte[] tpkt = ReadFully(4);
            return ReadFully((tpkt[2] << 8 | tpkt[3]) - 4);
        }

        private byte[] ReadFully(int count)
        {
            byte[] buffer = new byte[count];
            for (int done = 0; done < count;)
            {
                int n = stream.Read(buffer, done, count - done);
                if (n == 0)
                {
                    throw new IOException("PLC断开连接");
                }
                done += n;
            }
            return buffer;
        }

        private static byte[] Concat(byte[] a, byte[] b)
        {
            byte[] result = new byte[a.Length + b.Length];
            a.CopyTo(result, 0);
            b.CopyTo(result, a.Length);
            return result;
        }
    }
}
