// 替身：代替 BarTender 打印引擎（宿主程序，此处没有）。只实现窗体调用的成员。
// Stands in for BarTender's print SDK: a template (.btw) is UTF-8 text, one named substring a
// line, "name=value"; Print writes the filled label to standard output; the preview is an image
// drawn from the label's lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;

namespace Seagull.BarTender.Print
{
    public enum SaveOptions
    {
        DoNotSaveChanges
    }

    public enum ImageType
    {
        JPEG
    }

    public enum ColorDepth
    {
        ColorDepth4
    }

    public enum OverwriteOptions
    {
        Overwrite
    }

    /// <summary>
    /// 导出图片的宽和高（像素）
    /// </summary>
    public class Resolution
    {
        public Resolution(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }
    }

    public class PrintEngineException : Exception
    {
        public PrintEngineException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// 打印引擎，停止后不能再打开模板
    /// </summary>
    public class Engine
    {
        private bool started;

        public Engine(bool startEngine)
        {
            started = startEngine;
        }

        public void Start()
        {
            started = true;
        }

        public void Stop(SaveOptions options)
        {
            started = false;
        }

        public Documents Documents
        {
            get
            {
                if (!started)
                {
                    throw new PrintEngineException("打印引擎未启动");
                }
                return new Documents();
            }
        }
    }

    public class Documents
    {
        /// <summary>
        /// 打开模板，文件不存在时抛出异常
        /// </summary>
        public LabelFormatDocument Open(string path)
        {
            return new LabelFormatDocument(File.ReadAllLines(path, Encoding.UTF8));
        }
    }

    public class LabelFormatDocument
    {
        public LabelFormatDocument(string[] lines)
        {
            foreach (string line in lines.Where(l => l.Contains("=")))
            {
                int i = line.IndexOf('=');
                SubStrings.Values[line.Substring(0, i)] = line.Substring(i + 1);
            }
        }

        public SubStrings SubStrings { get; } = new SubStrings();

        public PrintSetup PrintSetup { get; } = new PrintSetup();

        private IEnumerable<string> Lines
        {
            get { return SubStrings.Values.Select(v => v.Key + "=" + v.Value); }
        }

        /// <summary>
        /// 关闭模板：打开时文件已读完，替身不占用要释放的资源
        /// </summary>
        public void Close(SaveOptions options)
        {
        }

        /// <summary>
        /// 打印：每份标签把打印机名和每个子字符串写到标准输出
        /// </summary>
        public void Print()
        {
            for (int copy = 0; copy < PrintSetup.IdenticalCopiesOfLabel; copy++)
            {
                Console.WriteLine(PrintSetup.PrinterName);
                foreach (string line in Lines)
                {
                    Console.WriteLine(line);
                }
                Console.Out.Flush();
            }
        }

        /// <summary>
        /// 把标签内容画到白底图片上并保存
        /// </summary>
        public void ExportImageToFile(string fileName, ImageType imageType, ColorDepth colorDepth, Resolution resolution, OverwriteOptions overwrite)
        {
            // Always saves a JPEG at the given size and ignores the image type, color depth and
            // overwrite arguments, which BarTender's export honours.
            using (Bitmap image = new Bitmap(resolution.Width, resolution.Height))
            using (Graphics g = Graphics.FromImage(image))
            using (Font font = new Font(FontFamily.GenericSansSerif, Math.Max(1f, resolution.Height / (SubStrings.Values.Count + 1f) / 1.6f), GraphicsUnit.Pixel))
            {
                g.Clear(Color.White);
                g.DrawString(string.Join("\n", Lines), font, Brushes.Black, 0, 0);
                image.Save(fileName, ImageFormat.Jpeg);
            }
        }
    }

    public class SubStrings
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        /// <summary>
        /// 设置子字符串，模板中没有该名字时抛出异常
        /// </summary>
        public void SetSubString(string name, string value)
        {
            if (!Values.ContainsKey(name))
            {
                throw new PrintEngineException("模板中没有子字符串 " + name);
            }
            Values[name] = value;
        }
    }

    public class PrintSetup
    {
        public string PrinterName { get; set; }

        public int IdenticalCopiesOfLabel { get; set; } = 1;
    }

    public class Printer
    {
        public Printer(string name)
        {
            PrinterName = name;
        }

        public string PrinterName { get; }
    }

    /// <summary>
    /// 本机已安装的打印机
    /// </summary>
    public class Printers : IEnumerable
    {
        private readonly List<Printer> list = PrinterSettings.InstalledPrinters.Cast<string>().Select(n => new Printer(n)).ToList();

        public int Count
        {
            get { return list.Count; }
        }

        public Printer Default
        {
            get { return new Printer(new PrinterSettings().PrinterName); }
        }

        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }
}
