// 替身：代替现场的两台PLC（S7-1500 和 S7-200 Smart），本机没有这些设备。
// Stands in for the two PLCs: an S7 server over ISO-on-TCP on port 102 with M and DB memory
// (V memory is DB1), starting zeroed. It prints each write it receives. A line
// "TEMPLATE v1 v2 ... v50" on standard input plays the 1500's side of the DB504 print request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PlcStandIn
{
    public class PlcServer
    {
        private readonly byte[] m = new byte[65536];
        private readonly Dictionary<int, byte[]> dbs = new Dictionary<int, byte[]>();
        private readonly object lockObj = new object();
        private bool requested;

        static void Main(string[] args)
        {
            PlcServer plc = new PlcServer();
            string ip = args.Length > 0 ? args[0] : "127.0.0.1";
            plc.Start(ip, 102);
            Console.WriteLine("PLC stand-in listening on " + ip + ":102");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() != "")
                {
                    plc.Request(line);
                }
            }
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// 区域内存：0x83 M区，0x84 DB块
        /// </summary>
        public byte[] Memory(int area, int db)
        {
            lock (lockObj)
            {
                if (area == 0x83)
                {
                    return m;
                }
                // Any DB number is created zeroed on first use, so a request to a DB that a real
                // PLC lacks succeeds here instead of returning an error.
                if (!dbs.ContainsKey(db))
                {
                    dbs[db] = new byte[65536];
                }
                return dbs[db];
            }
        }

        public void Start(string ip, int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Parse(ip), port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// 1500的打印请求：DB504.2 模板名（S7 String），DB504.418+64*i 50个值（WString，最长30），然后 DB504.0 = 1
        /// </summary>
        public void Request(string line)
        {
            string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            byte[] db = Memory(0x84, 504);
            lock (lockObj)
            {
                byte[] name = Encoding.Default.GetBytes(parts[0]);
                db[2] = 254;
                db[3] = (byte)name.Length;
                name.CopyTo(db, 4);
                for (int i = 0; i < 50; i++)
                {
                    string value = i + 1 < parts.Length ? parts[i + 1] : "";
                    value = value.Substring(0, Math.Min(30, value.Length));
                    int at = 418 + 64 * i;
                    db[at + 1] = 30;
                    db[at + 3] = (byte)value.Length;
                    Encoding.BigEndianUnicode.GetBytes(value).CopyTo(db, at + 4);
                }
                db[1] = 1;
                requested = true;
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                try
                {
                    while (true)
                    {
                        byte[] head = ReadFully(stream, 4);
                        byte[] packet = ReadFully(stream, (head[2] << 8 | head[3]) - 4);
                        byte[] reply;
                        if (packet[1] == 0xE0)
                        {
                            //连接确认
                            reply = packet;
                            // Every connection request is confirmed whatever TSAPs it carries,
                            // while a real PLC refuses a request that does not match its rack and
                            // slot.
                            reply[1] = 0xD0;
                        }
                        else
                        {
                            reply = new byte[] { 2, 0xF0, 0x80 }.Concat(Handle(packet.Skip(3).ToArray())).ToArray();
                        }
                        int length = reply.Length + 4;
                        byte[] tpkt = new byte[] { 3, 0, (byte)(length >> 8), (byte)length }.Concat(reply).ToArray();
                        stream.Write(tpkt, 0, length);
                    }
                }
                catch (IOException)
                {
                    //客户端断开
                }
            }
        }

        /// <summary>
        /// S7作业：通讯设置原样应答，读写一个项
        /// </summary>
        private byte[] Handle(byte[] s7)
        {
            int paramLength = s7[6] << 8 | s7[7];
            byte[] param = s7.Skip(10).Take(paramLength).ToArray();
            byte[] data = s7.Skip(10 + paramLength).ToArray();
            byte[] replyData = new byte[0];
            // A setup job passes through with its parameters unchanged, so the client's proposed
            // PDU size is granted as asked; a real PLC answers with the size it accepts.
            if (param[0] == 4 || param[0] == 5)
            {
                replyData = param[0] == 4 ? Read(param) : Write(param, data);
                param = new byte[] { param[0], 1 };
            }
            byte[] head = { 0x32, 3, 0, 0, s7[4], s7[5], (byte)(param.Length >> 8), (byte)param.Length,
                (byte)(replyData.Length >> 8), (byte)replyData.Length, 0, 0 };
            return head.Concat(param).Concat(replyData).ToArray();
        }

        private byte[] Read(byte[] item)
        {
            int count = item[6] << 8 | item[7], db = item[8] << 8 | item[9], area = item[10];
            int address = item[11] << 16 | item[12] << 8 | item[13];
            if (area != 0x83 && area != 0x84)
            {
                return new byte[] { 0x0A, 0, 0, 0 };
            }
            byte[] memory = Memory(area, db);
            lock (lockObj)
            {
                if (item[5] == 1)
                {
                    return new byte[] { 0xFF, 3, 0, 1, (byte)((memory[address / 8] >> (address % 8)) & 1) };
                }
                int bits = count * 8;
                return new byte[] { 0xFF, 4, (byte)(bits >> 8), (byte)bits }.Concat(memory.Skip(address / 8).Take(count)).ToArray();
            }
        }

        private byte[] Write(byte[] item, byte[] data)
        {
            int count = item[6] << 8 | item[7], db = item[8] << 8 | item[9], area = item[10];
            int address = item[11] << 16 | item[12] << 8 | item[13];
            if (area != 0x83 && area != 0x84)
            {
                return new byte[] { 0x0A };
            }
            byte[] memory = Memory(area, db);
            byte[] value = data.Skip(4).Take(count).ToArray();
            string name = (area == 0x83 ? "M" : "DB" + db + ".") + address / 8 + (item[5] == 1 ? "." + address % 8 : "");
            lock (lockObj)
            {
                if (item[5] == 1)
                {
                    int mask = 1 << (address % 8);
                    memory[address / 8] = (byte)(value[0] == 1 ? memory[address / 8] | mask : memory[address / 8] & ~mask);
                }
                else
                {
                    value.CopyTo(memory, address / 8);
                }
                Console.WriteLine("write " + name + " = " + BitConverter.ToString(value).Replace("-", " "));
                if (requested && area == 0x84 && db == 504 && address == 0)
                {
                    requested = false;
                    Console.WriteLine("answer " + value[1] + (value[1] == 2 ? ": printed" : ": failed"));
                }
            }
            return new byte[] { 0xFF };
        }

        private static byte[] ReadFully(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int done = 0; done < count;)
            {
                int n = stream.Read(buffer, done, count - done);
                if (n == 0)
                {
                    throw new IOException("closed");
                }
                done += n;
            }
            return buffer;
        }
    }
}
