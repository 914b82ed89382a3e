/*
 * Runs a label-printing station that ties a Windows form to two PLC addresses, a BarTender print
 * engine and a TCP server. A background thread polls the PLC at PLC1500IP every 100 ms. When
 * DB504.0 reads 1, it reads a template name and 50 text fields, prints them through Print, and
 * answers 2 or 3 in the same word. A second thread connects the PLC at PLCip once and pushes the
 * labelling settings; the text boxes and check box also write these on change and save them to
 * application settings. Load starts the engine, lists printers, shows a preview and starts the TCP
 * listener, whose client threads show received text in labSkoket, and worker-thread UI work goes
 * through Invoke.
 */
using HslCommunication.Profinet.Siemens;
using RegClass;
using Seagull.BarTender.Print;
using System;
using System.Drawing;
using System.Media;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
namespace SiemensPLC_print
{
    public class SiemensPLC_print : Form
        {
        /// <summary>
        /// Client for the PLC at the PLCip setting; it stays null until ReadMethod assigns it on
        /// its own thread, and text_delay_TextChanged, textOotTime_TextChanged and
        /// ckPLC_CheckedChanged all write through it.
        /// </summary>
        SiemensS7Net siemens = null;

        /// <summary>
        /// Caption of the message box shown when the BarTender engine fails to start in
        /// SocketPrint_Load.
        /// </summary>
        private readonly string appName = "SiemensPLC_print";

        /// <summary>
        /// Started in SocketPrint_Load and stopped without saving in SocketPrint_FormClosed; Print
        /// opens every template through its Documents collection.
        /// </summary>
        private Seagull.BarTender.Print.Engine engine = null;

        /// <summary>
        /// Currently open label document: SocketPrint_Load opens the default template, Print closes
        /// and replaces it on each call, and PrintPreview exports its image.
        /// </summary>
        public Seagull.BarTender.Print.LabelFormatDocument format = null;

        /// <summary>
        /// Print counter shown in labCount; callers display the value and then increment it, so the
        /// first successful print shows 1.
        /// </summary>
        public double count = 1;

        /// <summary>
        /// Path of the temporary preview image from the last PrintPreview call, empty until the
        /// first one, so the old file can be deleted before the next is made.
        /// </summary>
        private String ImageOut = "";
       
        //注册码
        private string textSn = Properties.Settings.Default.SN;
        /// <summary>
        /// Socket of the most recently accepted client; ListenClientConnect overwrites it on each
        /// connection, so SocketLisenSend sends to the newest client, and it holds null until one
        /// connects.
        /// </summary>
        Socket socketLisen ;

        /// <summary>
        /// 窗体初始化
        /// </summary>
        public SiemensPLC_print()
        {
            // Both PLC threads start here, before SocketPrint_Load runs, and are background
            // threads so they don't keep the process alive after the form closes.
            InitializeComponent();
            // 先创建日志框的句柄，工作线程调用 LogOut 时才会经 Invoke 回到界面线程
            IntPtr logHandle = textLog.Handle;

            Thread th = new Thread(ReadMethod);
            th.IsBackground = true;
            th.Start();

            Thread th1500= new Thread(ReadMetod1500);
            th1500.IsBackground = true;
            th1500.Start();


            // Initial outer size of the form, the base for LabelPrint_Resize's ratios: a form 1000
            // pixels wide resized to 1500 gives a ratio of 1.5.
            x = this.Width;
            y = this.Height;
            //遍历完成列表
            setTag(this);
        }
        
        /// <summary>
        /// Cleared while a request is handled and set again once the answer is written. An
        /// exception inside the Invoke body is logged, an unanswered request gets 3, and it is set
        /// again.
        /// </summary>
        bool read1500=true;
        /// <summary>
        /// 读写1500的方法
        /// </summary>
        private void ReadMetod1500()
        {
            // The address is read once, so a changed PLC1500IP setting takes effect only after a
            // restart.
            string PLC1500ip= Properties.Settings.Default.PLC1500IP;
            SiemensS7Net plc1500 = new SiemensS7Net(SiemensPLCS.S1500, PLC1500ip); // 创建一个1500 的对象
            // Keeps one connection open for all later reads and writes in the loop rather than
            // connecting per request.
            plc1500.SetPersistentConnection();
            //读取测试
            var read= plc1500.ReadBool("M100.0");
            if (read.IsSuccess)
            {
                LogOut("1500PLC 已连接成功");
            }
            else 
            {
                LogOut("1500PLC 连接失败");
                return;
            }
            
            //读写测试
            try
            {
                // An exception while a request is handled is caught inside the Invoke body, so
                // polling goes on. Invoke itself throws once the form is closed, which ends polling.
                while (read1500)
                {
                    // The effective poll interval is 100 ms plus the time the Invoke body takes,
                    // since that body runs synchronously on the UI thread.
                    Thread.Sleep(100);
                    // All PLC reads, the print and the reply run on the UI thread, so Print can
                    // use picPreview and cboPrinters directly and LogOut appends without a further
                    // Invoke; the form does not respond to input while a request is handled.
                    this.Invoke(new Action(() =>
                    {
                        try
                        {
                            //读取检测的标识打印
                            int result = plc1500.ReadInt16("DB504.0").Content;
                            // Handshake: the PLC writes 1 to DB504.0 to request a print, the
                            // program answers 2 after a successful print or 3 otherwise, and any
                            // other value is ignored on this pass.
                            if (result == 1)
                            {
                                read1500 = false;
                                LogOut("检测标识的值是："+Convert.ToString(result));
                                labSkoket.Text = "测试线程";
                                // DB504.2 holds the template name as a STRING; the 50 fields after
                                // it are WSTRINGs spaced 64 bytes apart, from offset 418 to 3554
                                // (418 + 49 × 64 = 3554).
                                string B_20rn01 = plc1500.ReadString("DB504.2.0").Content;
                                string B_20rc02 = plc1500.ReadWString("DB504.418.0").Content;
                                string B_20rc04 = plc1500.ReadWString("DB504.482.0").Content;
                                string B_20rc06 = plc1500.ReadWString("DB504.546.0").Content;
                                string B_20rc08 = plc1500.ReadWString("DB504.610.0").Content;
                                string B_20rc010 = plc1500.ReadWString("DB504.674.0").Content;
                                string B_20rc012 = plc1500.ReadWString("DB504.738.0").Content;
                                string A_20ro015 = plc1500.ReadWString("DB504.802.0").Content;
                                string A_20ro016 = plc1500.ReadWString("DB504.866.0").Content;
                                string A_20ro017 = plc1500.ReadWString("DB504.930.0").Content;
                                string A_20ro018 = plc1500.ReadWString("DB504.994.0").Content;
                                string B_20rc018 = plc1500.ReadWString("DB504.1058.0").Content;
                                string A_20ro020 = plc1500.ReadWString("DB504.1122.0").Content;
                                string B_20ro01 = plc1500.ReadWString("DB504.1186.0").Content;
                                string B_20ro02 = plc1500.ReadWString("DB504.1250.0").Content;
                                string B_20ro03 = plc1500.ReadWString("DB504.1314.0").Content;
                                string B_20ro04 = plc1500.ReadWString("DB504.1378.0").Content;
                                string B_20ro05 = plc1500.ReadWString("DB504.1442.0").Content;
                                string B_20ro06 = plc1500.ReadWString("DB504.1506.0").Content;
                                string B_20ro07 = plc1500.ReadWString("DB504.1570.0").Content;
                                string B_20ro08 = plc1500.ReadWString("DB504.1634.0").Content;
                                string B_20ro09 = plc1500.ReadWString("DB504.1698.0").Content;
                                string B_20ro010 = plc1500.ReadWString("DB504.1762.0").Content;
                                string B_20ro011 = plc1500.ReadWString("DB504.1826.0").Content;
                                string B_20ro012 = plc1500.ReadWString("DB504.1890.0").Content;
                                string B_20ro013 = plc1500.ReadWString("DB504.1954.0").Content;
                                string B_20ro014 = plc1500.ReadWString("DB504.2018.0").Content;
                                string B_20ro015 = plc1500.ReadWString("DB504.2082.0").Content;
                                string B_20ro016 = plc1500.ReadWString("DB504.2146.0").Content;
                                string B_20ro017 = plc1500.ReadWString("DB504.2210.0").Content;
                                string B_20ro018 = plc1500.ReadWString("DB504.2274.0").Content;
                                string B_20ro019 = plc1500.ReadWString("DB504.2338.0").Content;
                                string B_20ro020 = plc1500.ReadWString("DB504.2402.0").Content;
                                string tag1 = plc1500.ReadWString("DB504.2466.0").Content;
                                string tag2 = plc1500.ReadWString("DB504.2530.0").Content;
                                string tag3 = plc1500.ReadWString("DB504.2594.0").Content;
                                string tag4 = plc1500.ReadWString("DB504.2658.0").Content;
                                string tag5 = plc1500.ReadWString("DB504.2722.0").Content;
                                string tag6 = plc1500.ReadWString("DB504.2786.0").Content;
                                string tag7 = plc1500.ReadWString("DB504.2850.0").Content;
                                string tag8 = plc1500.ReadWString("DB504.2914.0").Content;
                                string tag9 = plc1500.ReadWString("DB504.2978.0").Content;
                                string tag10 = plc1500.ReadWString("DB504.3042.0").Content;
                                string tag11 = plc1500.ReadWString("DB504.3106.0").Content;
                                string tag12 = plc1500.ReadWString("DB504.3170.0").Content;
                                string tag13 = plc1500.ReadWString("DB504.3234.0").Content;
                                string tag14 = plc1500.ReadWString("DB504.3298.0").Content;
                                string tag15 = plc1500.ReadWString("DB504.3362.0").Content;
                                string tag16 = plc1500.ReadWString("DB504.3426.0").Content;
                                string tag17 = plc1500.ReadWString("DB504.3490.0").Content;
                                string tag18 = plc1500.ReadWString("DB504.3554.0").Content;
                                //打印代码
                                String msg = Print(B_20rn01, B_20rc02, B_20rc04, B_20rc06, B_20rc08, B_20rc010, B_20rc012, A_20ro015, A_20ro016, A_20ro017, A_20ro018, B_20rc018, A_20ro020, B_20ro01, B_20ro02, B_20ro03, B_20ro04, B_20ro05, B_20ro06, B_20ro07, B_20ro08, B_20ro09, B_20ro010, B_20ro011, B_20ro012, B_20ro013, B_20ro014, B_20ro015, B_20ro016, B_20ro017, B_20ro018, B_20ro019, B_20ro020, tag1, tag2, tag3, tag4, tag5, tag6, tag7, tag8, tag9, tag10, tag11, tag12, tag13, tag14, tag15, tag16, tag17, tag18);
                                // Print returns the literal "打印完成" only on success, so this exact
                                // comparison picks the reply; on failure Print's blocking message
                                // box must be dismissed before 3 is written.
                                if (msg == "打印完成")
                                {
                                    msg = "使用测试按钮打印完成";
                                    LogOut(msg);
                                    labCount.Text = Convert.ToString(count++);
                                    // PlayMusc runs before the reply, so if it throws, the catch
                                    // below answers 3 although the label has already printed.
                                    PlayMusc();
                                    //打印后读写的返馈
                                    plc1500.Write("DB504.0", (short)2);
                                    // Setting the flag back keeps the while loop polling for the
                                    // next request.
                                    read1500 = true;
                                }
                                else
                                {
                                    plc1500.Write("DB504.0", (short)3);
                                    read1500 = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            //出错时记录日志，未答复的请求答复3，继续轮询
                            LogOut(ex.Message);
                            // Only a request already taken (flag cleared) gets the 3 reply; an
                            // exception from the first ReadInt16 leaves the flag set and writes
                            // nothing to the PLC.
                            if (!read1500)
                            {
                                plc1500.Write("DB504.0", (short)3);
                                read1500 = true;
                            }
                        }
                    }));
                }
            }
            catch
            { 
            }
        }
        /// <summary>
        /// 读取PLC
        /// </summary>
        private void ReadMethod()
        {
            // All four settings are read once when the thread starts; later edits reach the PLC
            // only through the change handlers.
            string PLCIP = Properties.Settings.Default.PLCip;
            string Time_delay = Properties.Settings.Default.Time_delay;
            string ck = Properties.Settings.Default.ck;
            string out_delay = Properties.Settings.Default.out_delay;
            // The client is stored in the shared field before the test read, so the change
            // handlers have an object to write through even when that read fails.
            siemens = new SiemensS7Net(SiemensPLCS.S1500,PLCIP );
            
            // A single read of V1000 is the connection test; there is no retry, and the thread
            // exits after this one pass either way.
            var read= siemens.ReadInt16("V1000");
            if (read.IsSuccess)
            {
                LogOut("Smart200 PLC已连接");

                // ck must be "1" exactly, as written by ckPLC_CheckedChanged. Time_delay and
                // out_delay are written only when they hold a number, as the text boxes save them
                // empty when cleared. The form labels both in units of 10 ms, so 150 means 1.5 s.
                if (ck == "1")
                {
                    // The ushort cast keeps the low 16 bits, so 70000 would be written as 4464,
                    // while digits beyond int's range make TryParse fail and nothing is written.
                    int value;
                    //启动贴标监测
                    siemens.Write("M10.0", true);
                    //每个标签的贴标时长
                    if (int.TryParse(Time_delay, out value))
                        siemens.Write("V100", (ushort)value);
                    //贴标检测超时的时长
                    if (int.TryParse(out_delay, out value))
                        siemens.Write("V200", (ushort)value);
                }
            }
            else 
            {
                LogOut("Smart200 PLC连接失败");
            }
 

        }

        //加载程序
        private void SocketPrint_Load(object sender, EventArgs e)
        {
            //启动bartender打印打印
            try
            {
                // If creating or starting the engine fails, the error is shown and the form closes
                // before any other setup, so format stays null.
                engine = new Seagull.BarTender.Print.Engine(true);
                engine.Start();
            }
            catch (Seagull.BarTender.Print.PrintEngineException ex)
            {
                MessageBox.Show(this, ex.Message, appName);
                this.Close();
                return;
            }

            //本机打印机
            Seagull.BarTender.Print.Printers printers = new Seagull.BarTender.Print.Printers();

            // Printer names fill the sorted combo box; the system default is selected when any
            // printer exists, and Print uses whatever is selected at print time.
            foreach (Seagull.BarTender.Print.Printer printer in printers)
            {
                cboPrinters.Items.Add(printer.PrinterName);
            }

            if (printers.Count > 0)
            {
                cboPrinters.SelectedItem = printers.Default.PrinterName;
            }

            // The default template BartenderFomat\默认模板.btw under the program folder is opened only
            // for the first preview; Print closes it on its first call.
            string printPath = Application.StartupPath;
            format = engine.Documents.Open(printPath + @"\BartenderFomat\" + "默认模板" + ".btw");
            PrintPreview();
            // The listener port comes from text_port, which holds the designer value 20000 at this
            // point.
            SoketServer();
            // The registration check then runs every 10 s until it matches.
            timeSn.Start();
            //初始化参数
            textOotTime.Text = Properties.Settings.Default.out_delay;
            txtPlcIp.Text = Properties.Settings.Default.PLCip;
            // text_delay is filled while ckPLC is still unchecked from the designer, so its
            // handler writes no V100 here.
            text_delay.Text= Properties.Settings.Default.Time_delay;
            string ckp = Properties.Settings.Default.ck;
            // Only the exact string "1" checks the box; checking it fires ckPLC_CheckedChanged,
            // which writes M10.0 and saves ck again, while setting false on an already unchecked
            // box fires nothing.
            if (ckp == "1")
            {
                ckPLC.Checked = true;
            }
            else 
            {
                ckPLC.Checked = false;
            }
            //最大化显示
            ShowInTaskbar = true;
            // Maximizing fires Resize, which scales every control from the geometry recorded in
            // the constructor.
            WindowState = FormWindowState.Maximized;
            //通知栏
            this.notifyIcon1.Visible = true;
           
        }
        /// <summary>
        ///   //打印的方法
        /// </summary>
        /// <param name="TemplateID">打印的模板名</param>
        /// <param name="x1">1号标签打印名</param>
        /// <param name="x2">2号标签打印名</param>
        /// <param name="x3">3号标签打印名</param>
        /// <param name="x4">4号标签打印名</param>
        /// <param name="x5">5号标签打印名</param>
        /// <param name="x6">6号标签打印名</param>
        /// <param name="x7">7号标签打印名</param>
        /// <param name="x8">8号标签打印名</param>
        /// <param name="x9">9号标签打印名</param>
        /// <param name="x10">10号标签打印名</param>
        /// <param name="x11">11号标签打印名</param>
        /// <param name="x12">12号标签打印名</param>
        /// <param name="x13">13号标签打印名</param>
        /// <param name="x14">14号标签打印名</param> 
        /// <param name="x15">15号标签打印名</param>
        /// <param name="x16">16号标签打印名</param>
        /// <param name="x17">17号标签打印名</param>
        /// <param name="x18">18号标签打印名</param>
        /// <param name="x19">19号标签打印名</param>
        /// <param name="x20">20号标签打印名</param>
        /// <param name="x21">21号标签打印名</param>
        /// <param name="x22">22号标签打印名</param>
        /// <param name="x23">23号标签打印名</param>
        /// <param name="x24">24号标签打印名</param>
        /// <param name="x25">25号标签打印名</param>
        /// <param name="x26">26号标签打印名</param>
        /// <param name="x27">27号标签打印名</param>
        /// <param name="x28">28号标签打印名</param>
        /// <param name="x29">29号标签打印名</param>
        /// <param name="x30">30号标签打印名</param>
        /// <param name="b1">标签信息1的内容</param>
        /// <param name="b2">标签信息2的内容</param>
        /// <param name="b3">标签信息3的内容</param>
        /// <param name="b4">标签信息4的内容</param>
        /// <param name="b5">标签信息5的内容</param>
        /// <param name="b6">标签信息6的内容</param>
        /// <param name="b7">标签信息7的内容</param>
        /// <param name="b8">标签信息8的内容</param>
        /// <param name="b9">标签信息9的内容</param>
        /// <param name="b10">标签信息10的内容</param>
        /// <param name="b11">标签信息11的内容</param>
        /// <param name="b12">标签信息12的内容</param>
        /// <param name="b13">标签信息13的内容</param>
        /// <param name="b14">标签信息14的内容</param> 
        /// <param name="b15">标签信息15的内容</param>
        /// <param name="b16">标签信息16的内容</param>
        /// <param name="b17">标签信息17的内容</param>
        /// <param name="b18">标签信息18的内容</param>
        /// <param name="b19">标签信息19的内容</param>
        /// <param name="b20">标签信息20的内容</param>
        /// <returns></returns>
        public string Print(
            string TemplateID,string x1, string x2, string x3, string x4, string x5,
            string x6, string x7, string x8, string x9, string x10, string x11, string x12, string x13, string x14, string x15,
            string x16, string x17, string x18, string x19, string x20, string x21, string x22, string x23, string x24, string x25,
            string x26, string x27, string x28, string x29, string x30, string b1, string b2, string b3, string b4, string b5,
            string b6, string b7, string b8, string b9, string b10,string b11, string b12, string b13, string b14, string b15,
            string b16, string b17, string b18, string b19, string b20)
        {
            //读入GIF图片的显示
            picPreview.Image = Image.FromFile(System.IO.Path.Combine(Application.StartupPath, "updating.gif"));
            // Any exception from opening, filling or printing lands in the catch, which shows a
            // blocking message box and returns "打印失败"; the GIF set above stays in picPreview then,
            // since only a successful print refreshes the preview.
            try
            {
                //加载模板格式的方法，文件名必须是tw结尾
                string printpath = Application.StartupPath;
                // The template file is BartenderFomat\<TemplateID>.btw under the program folder.
                // It is reopened on every call, so a new or edited file is used without a restart.
                //关闭上一次打开的模板
                if (format != null)
                {
                    // Closing the previous document first keeps one template open in the engine at
                    // a time; if the Open below throws, format stays null until a later successful
                    // Open.
                    format.Close(SaveOptions.DoNotSaveChanges);
                    format = null;
                }
                // TemplateID is used as the file name as given, so a value of "A1" opens
                // BartenderFomat\A1.btw.
                format = engine.Documents.Open(printpath + @"\BartenderFomat\" + TemplateID + ".btw");
                //打印机名字产

                if (cboPrinters.SelectedItem != null)
                    format.PrintSetup.PrinterName = cboPrinters.SelectedItem.ToString();

                format.SubStrings.SetSubString("序列号1", x1);
                format.SubStrings.SetSubString("序列号2", x2);
                format.SubStrings.SetSubString("序列号3", x3);
                format.SubStrings.SetSubString("序列号4", x4);
                format.SubStrings.SetSubString("序列号5", x5);
                format.SubStrings.SetSubString("序列号6", x6);
                format.SubStrings.SetSubString("序列号7", x7);
                format.SubStrings.SetSubString("序列号8", x8);
                format.SubStrings.SetSubString("序列号9", x9);
                format.SubStrings.SetSubString("序列号10", x10);
                format.SubStrings.SetSubString("序列号11", x11);
                format.SubStrings.SetSubString("序列号12", x12);
                format.SubStrings.SetSubString("序列号13", x13);
                format.SubStrings.SetSubString("序列号14", x14);
                format.SubStrings.SetSubString("序列号15", x15);
                format.SubStrings.SetSubString("序列号16", x16);
                format.SubStrings.SetSubString("序列号17", x17);
                format.SubStrings.SetSubString("序列号18", x18);
                format.SubStrings.SetSubString("序列号19", x19);
                format.SubStrings.SetSubString("序列号20", x20);
                format.SubStrings.SetSubString("序列号21", x21);
                format.SubStrings.SetSubString("序列号22", x22);
                format.SubStrings.SetSubString("序列号23", x23);
                format.SubStrings.SetSubString("序列号24", x24);
                format.SubStrings.SetSubString("序列号25", x25);
                format.SubStrings.SetSubString("序列号26", x26);
                format.SubStrings.SetSubString("序列号27", x27);
                format.SubStrings.SetSubString("序列号28", x28);
                format.SubStrings.SetSubString("序列号29", x29);
                format.SubStrings.SetSubString("序列号30", x30);

                format.SubStrings.SetSubString("标签信息1", b1);
                format.SubStrings.SetSubString("标签信息2", b2);
                format.SubStrings.SetSubString("标签信息3", b3);
                format.SubStrings.SetSubString("标签信息4", b4);
                format.SubStrings.SetSubString("标签信息5", b5);
                format.SubStrings.SetSubString("标签信息6", b6);
                format.SubStrings.SetSubString("标签信息7", b7);
                format.SubStrings.SetSubString("标签信息8", b8);
                format.SubStrings.SetSubString("标签信息9", b9);
                format.SubStrings.SetSubString("标签信息10", b10);
                format.SubStrings.SetSubString("标签信息11", b11);
                format.SubStrings.SetSubString("标签信息12", b12);
                format.SubStrings.SetSubString("标签信息13", b13);
                format.SubStrings.SetSubString("标签信息14", b14);
                format.SubStrings.SetSubString("标签信息15", b15);
                format.SubStrings.SetSubString("标签信息16", b16);
                format.SubStrings.SetSubString("标签信息17", b17);
                format.SubStrings.SetSubString("标签信息18", b18);
                format.SubStrings.SetSubString("标签信息19", b19);
                format.SubStrings.SetSubString("标签信息20", b20);

                //每次打印的标签数

                format.PrintSetup.IdenticalCopiesOfLabel = 1;
                format.Print();

                // The preview is exported from the just-filled document, so it shows the data that
                // was printed.
                PrintPreview();

                return "打印完成";
            }
            catch
            {
                MessageBox.Show("打印错误");
                return "打印失败";
            }
            
        }
        

        /// <summary>
        /// 预览打印的模板
        /// </summary>
        private void PrintPreview()
        {
            // A new temporary file is created on every preview and the previous one is deleted.
            // The image is exported at the picture box's current size.
            if (ImageOut != "")
                System.IO.File.Delete(ImageOut);
            // GetTempFileName creates an empty temporary file, which the export then overwrites
            // with the JPEG.
            ImageOut = System.IO.Path.GetTempFileName();
            try
            {
                format.ExportImageToFile(
                ImageOut,

                Seagull.BarTender.Print.ImageType.JPEG,

                Seagull.BarTender.Print.ColorDepth.ColorDepth4,

                new Seagull.BarTender.Print.Resolution (picPreview.Width, picPreview.Height),

                Seagull.BarTender.Print.OverwriteOptions.Overwrite);

                // Setting ImageLocation makes the picture box load the file by path; if the export
                // throws, only a log line is written.
                picPreview.ImageLocation = ImageOut;
            }
            catch
            {
                LogOut("预览不成功");
            }
        }

        // log日志输出
        private void LogOut(string msg)
        {
            // Callable from any thread: worker threads marshal the append to the UI thread with
            // Invoke, which waits until it is done, and UI-thread callers append directly; each
            // line is local time, a colon, the message and CRLF.
            if (textLog.InvokeRequired)
            {
                textLog.Invoke(
                //这里直接使用匿名委托，也可以使用Action或者声明一个委托，用委托来做。
                new Action<string>((string s) =>
                {
                    // 跨线程执行的代码
                    this.textLog.AppendText(DateTime.Now.ToLocalTime().ToString() + ":" + s + "\r\n");
                }),msg            
                );
            }
            else
            {
                this.textLog.AppendText(DateTime.Now.ToLocalTime().ToString() + ":" + msg + "\r\n");
            }
        }

        //关闭连接后解除打印机引擎
        private void SocketPrint_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closes the engine without saving the open document; the PLC, listener and client
            // threads are background threads and end with the process.
            engine.Stop(SaveOptions.DoNotSaveChanges);
            notifyIcon1.Visible = false;
        }

        //方法测试按钮
        private void button1_Click(object sender, EventArgs e)
        {
            //打印模板名
            String templatName = "18974";
            //序列和标签信息对应的可以不赋值
            String x1 = "序列1";
            // Each placeholder equals its own field name, so the printed test label shows which
            // value lands in which substring; the fixed template name needs a matching .btw in
            // BartenderFomat.
            String x2 = "序列2";
            String x3 = "序列3";
            String x4 = "序列4";
            String x5 = "序列5";
            String x6 = "序列6";
            String x7 = "序列7";
            String x8 = "序列8";
            String x9 = "序列9";
            String x10 = "序列10";
            String x11 = "序列11";
            String x12 = "序列12";
            String x13 = "序列13";
            String x14 = "序列14";
            String x15 = "序列15";
            String x16 = "序列16";
            String x17 = "序列17";
            String x18 = "序列18";
            String x19 = "序列19";
            String x20 = "序列20";
            String x21 = "序列21";
            String x22 = "序列22";
            String x23 = "序列23";
            String x24 = "序列24";
            String x25 = "序列25";
            String x26 = "序列26";
            String x27 = "序列27";
            String x28 = "序列28";
            String x29 = "序列29";
            String x30 = "序列30";
            String b1 = "标签信息1";
            String b2 = "标签信息2";
            String b3 = "标签信息3";
            String b4 = "标签信息4";
            String b5 = "标签信息5";
            String b6 = "标签信息6";
            String b7 = "标签信息7";
            String b8 = "标签信息8";
            String b9 = "标签信息9";
            String b10 = "标签信息10";
            String b11 = "标签信息11";
            String b12 = "标签信息12";
            String b13 = "标签信息13";
            String b14 = "标签信息14";
            String b15 = "标签信息15";
            String b16 = "标签信息16";
            String b17 = "标签信息17";
            String b18 = "标签信息18";
            String b19 = "标签信息19";
            String b20 = "标签信息20";
            //打印方法
            String msg = Print(templatName,x1, x2, x3,x4, x5, x6
                ,x7, x8, x9,x10, x11, x12,x13, x14, x15,x16,
                x17,x18, x19, x20,x21, x22, x23,x24, x25, x26,
                x27, x28, x29,x30, b1, b2,b3, b4, b5, b6,
                b7, b8, b9, b10, b11, b12, b13, b14, b15,
                b16, b17, b18, b19, b20);
            // Unlike the PLC path, a failure here only shows Print's message box and leaves the
            // counter unchanged.
            if (msg== "打印完成")
            {
                msg = "使用测试按钮打印完成";
                LogOut(msg);
                labCount.Text = Convert.ToString(count++);
                PlayMusc();
            }

}

        /// <summary>
        /// 声音文件
        /// </summary>
      private  void PlayMusc() 
        {
            // OK.wav is read from the program folder; Load reads it synchronously, so a missing
            // file throws here, and Play then returns while the sound plays.
            SoundPlayer sp = new SoundPlayer();
            sp.SoundLocation = System.IO.Path.Combine(Application.StartupPath, "OK.wav");//这里是音频文件路径
            sp.Load();
            sp.Play();
        
        }

        //网络服务端
        //网络通信
        /// <summary>
        /// 服务端创建
        /// </summary>
        private void SoketServer()
        {
            //创建负责IP4的套接字,通信使用的是TCP
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            //创建负责通信的协议对象,通过IP获取本机IP地址
            string ip = GetLocalIp();
            // Binds to the single address GetLocalIp returns rather than to all interfaces, on the
            // port typed in text_port; Convert.ToInt32 throws if that box does not hold a number.
            IPAddress address = IPAddress.Parse(ip);
            //创建Ip端结束对象
            IPEndPoint endpoint = new IPEndPoint(address, Convert.ToInt32(text_port.Text.Trim()));
            //绑定
            socket.Bind(endpoint);
            //监听
            socket.Listen(10);
            //启动线程监听客户端的连接
            var th = new Thread(ListenClientConnect);
            // The accept loop runs on its own background thread so Load can return; the listening
            // socket is passed as the thread argument.
            th.IsBackground = true;
            th.Start(socket);


        }

        /// <summary>
        /// Blocks in Accept in an endless loop, storing each new client in socketLisen and starting
        /// one background Receive thread per client.
        /// </summary>
        private void ListenClientConnect(object obj)
        {
            //将对象类型强转为Socket
            Socket socketPhone = obj as Socket;
            while (true)
            {
                //有新的客户端连接时，获取新客户端的套接字
                socketLisen = socketPhone.Accept();
                // Runs on the accept thread, so LogOut marshals the line to the UI thread.
                LogOut(socketLisen.RemoteEndPoint.ToString() + ":客户端连接成功");

                //新的客户端连接时，在启动一个线程
                var th = new Thread(Receive);
                th.IsBackground = true;
                th.Start(socketLisen);
            }
        }

        /// <summary>
        /// 服务器端向客户端发送消息的方法
        /// </summary>
        /// <param name="sendMes"></param>
        public void SocketLisenSend(string sendMes)
        {
            //若客户端未连接时，无法调用该方法
            //客户端想服务器端发送消息
            //第一步建立容器
            //获取戳向客户端的信息并转化为字节型
            byte[] bytes = Encoding.Default.GetBytes(sendMes);
            //第二步：向客户端发送数据
            socketLisen.Send(bytes);
        }

        /// <summary>
        /// 获取本机IP地址
        /// </summary>
        /// <returns></returns>
        public string GetLocalIp()
        {
            // Keeps the last IPv4 address in the host's list, so with several adapters the result
            // follows the resolver's order; it also writes into text_ip, which needs the UI thread
            // as in SocketPrint_Load, and returns the empty string when no IPv4 address exists.
            string ipadd = string.Empty;
            IPHostEntry hostEntry = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress ip in hostEntry.AddressList)
            {
                // The family is compared by its enum name; "InterNetwork" is IPv4.
                if (ip.AddressFamily.ToString() == "InterNetwork")
                {
                    //本机IPv4地址
                    ipadd = ip.ToString();
                    text_ip.Text = ipadd;
                }
            }
            return ipadd;
        }
        /// <summary>
        /// 服务端接受消息,接受客户端发送来的让服务端的标签信息支持读写的信息
        /// </summary>
        /// <param name="client"></param>
        private void Receive(object socket)
        {
            // One such loop runs per client until that client closes the connection or the receive
            // throws a SocketException.
            while (true)
            {
                //将对象类型强制转换Socket
                Socket socketReceive = socket as Socket;
                // A fresh 2 MB buffer (1024 × 1024 × 2 = 2,097,152 bytes) is allocated on every
                // pass; each Receive call is treated as one message, so text that TCP splits
                // across reads shows as several updates.
                byte[] result = new byte[1024 * 1024 * 2];
                //接受消息方法Receive
                int recLen;
                try
                {
                    recLen = socketReceive.Receive(result);
                }
                catch (SocketException)
                {
                    //客户端异常断开
                    recLen = 0;
                }
                // Zero bytes means the client closed the connection; the socket is closed and the
                // thread for that client ends.
                if (recLen == 0)
                {
                    socketReceive.Close();
                    break;
                }
                // Decoded with Encoding.Default, the same encoding SocketLisenSend uses for
                // replies.
                string receiveMsg = Encoding.Default.GetString(result, 0, recLen).Trim();

                // Invoke blocks this thread until the label is set on the UI thread, and
                // labSkoket_TextChanged then blanks it again.
                labSkoket.Invoke(
                    //这里直接使用匿名委托，也可以使用Action或者声明一个委托，用委托来做。
                    new Action<string>((string s) =>
                    {
                        // 跨线程执行的代码
                        this.labSkoket.Text = s;
                    }), receiveMsg
                );
            }
        }

        /// <summary>
        /// 注册检测
        /// </summary>
        private void timeSn_Tick(object sender, EventArgs e)
        {
            // Runs every 10 s on the UI thread; textSn was read from the SN setting once when the
            // form was created, so a changed setting needs a restart, and any exception is
            // swallowed so the check repeats on the next tick.
            try
            {
                //实例化，创建机器码
                string Code = new Reg().CreateCode();
                //得到硬盘号,通过此机器码，返回一个针对此机器码的唯一固定硬盘号
                string CodeToConfigCode = new Reg().GetCode(Code);
                // The timer stops only when a non-empty SN equals the code derived from this
                // machine's code.
                if (textSn != "" && CodeToConfigCode == textSn)
                {
                    timeSn.Stop();
                }
                //注册码

           
                   

                if (CodeToConfigCode != textSn)
                {
                     // While they differ, each tick shows the machine code in a modal box and
                     // writes it to the log.
                     MessageBox.Show(Code);
                    LogOut(Code);
                }
            }
            catch 
            {
               
            }
        }

        /// <summary>
        /// 贴标时长设置
        /// </summary>
        private void text_delay_TextChanged(object sender, EventArgs e)
        {
            // Every run of non-digits is removed, so "1a5" saves "15" and an empty or all-letter
            // box saves an empty setting; the box itself keeps what was typed.
            string result = Regex.Replace(text_delay.Text, @"[^0-9]+", "");
          
            Properties.Settings.Default.Time_delay =result;
            Properties.Settings.Default.Save();
            Thread.Sleep(100);
            int value;
            // V100 is written only while ckPLC is checked; otherwise the value is just saved and
            // reaches the PLC at the next start if ck is then "1".
            if (ckPLC.Checked && int.TryParse(result, out value))
            {
                //每个标签的贴标时长
                siemens.Write("V100", (ushort)value);
            }

        }

        /// <summary>
        /// Same stripping and saving as text_delay_TextChanged, but V200 is written whenever the
        /// value parses, whether or not ckPLC is checked, with the same 16-bit cast.
        /// </summary>
        private void textOotTime_TextChanged(object sender, EventArgs e)
        {

            string result = Regex.Replace(textOotTime.Text, @"[^0-9]+", "");
            Properties.Settings.Default.out_delay = result;
            Properties.Settings.Default.Save();
            Thread.Sleep(100);
            int value;
            if (int.TryParse(result, out value))
            {
                //贴标检测超时的时长
                siemens.Write("V200", (ushort)value);
            }
        }

        private void txtPlcIp_TextChanged(object sender, EventArgs e)
        {

            string result = Regex.Replace(txtPlcIp.Text, @"[^0-9]+", ".");
            Properties.Settings.Default.PLCip = result;
            Properties.Settings.Default.Save();
           


        }

        /// <summary>
        /// Writes M10.0 to match the box and saves ck as "0" or "1", the exact forms ReadMethod and
        /// SocketPrint_Load test for.
        /// </summary>
        private void ckPLC_CheckedChanged(object sender, EventArgs e)
        {
            Thread.Sleep(100);
            if (!ckPLC.Checked)
            {
                Properties.Settings.Default.ck = "0";
                siemens.Write("M10.0", false);
            }
            else 
            {
                siemens.Write("M10.0", true);
                Properties.Settings.Default.ck = "1";
            }
            Properties.Settings.Default.Save();
        }
        //窗体大小设置***************************************
         float x;
         float y;
         /// <param name="cons">控件控制器</param>
        private void setTag(Control cons) 
        {
            // Records each control's designer geometry and font size as
            // "width;height;left;top;size" in its Tag, recursing into containers and replacing any
            // other Tag value; called once from the constructor, so these are the base for all
            // later scaling.
            foreach (Control con in cons.Controls)
            {
                con.Tag = con.Width + ";" + con.Height + ";" + con.Left + ";" + con.Top + ";" + con.Font.Size;
                if (con.Controls.Count > 0)
                {
                    setTag(con);
                }
            }
        }

        /// <param name="newx">X方向的比例</param>
        /// <param name="newy">Y方向的比例</param>
        /// <param name="cons">父控件控制器</param>
        private void setControls(float newx, float newy, Control cons) 
        {
            // Scales every tagged control from its recorded values, not its current ones, so
            // repeated resizes don't compound rounding: recorded width 100 and left 20 with newx
            // 1.5 give 150 and 30, and font size follows newy only, so 10.8 with newy 2 becomes
            // 21.6.
            foreach (Control con in cons.Controls)
            {
                 string[] mytag=null;
                if (con.Tag!=null)
                {
                   mytag = con.Tag.ToString().Split(';');

                    con.Width = Convert.ToInt32(Convert.ToSingle(mytag[0]) * newx);

                    con.Height = Convert.ToInt32(Convert.ToSingle(mytag[1]) * newy);

                    con.Left = Convert.ToInt32(Convert.ToSingle(mytag[2]) * newx);

                    con.Top = Convert.ToInt32(Convert.ToSingle(mytag[3]) * newy);

                    Single currentSize = Convert.ToSingle(mytag[4]) * newy;

                    // A new Font is built on each resize, keeping name, style and unit and
                    // changing only the size.
                    con.Font = new Font(con.Font.Name, currentSize, con.Font.Style, con.Font.Unit);
                    // Children are visited only when their parent has a Tag.
                    if (con.Controls.Count > 0)
                    {
                        setControls(newx, newy, con);
                    }
                }

            }
        }

        /// <summary>
        /// The ratios compare the current outer size with the size stored in the constructor; x and
        /// y are floats, so the division keeps fractions.
        /// </summary>
        private void LabelPrint_Resize(object sender, EventArgs e)
        {
           
            //用宽度和高度作为比率是为了等比例变化
            float newx = (Width) / x;
            float newy = (Height) /y;
             setControls(newx, newy, this);
        }

        //通知最小化
        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking the tray icon restores a minimized form to maximized and brings it
            // forward; in every case the icon and taskbar entry are shown.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Maximized;
                this.Activate();
            }
            this.notifyIcon1.Visible = true;
            this.ShowInTaskbar = true;

        }
        /// <summary>
        /// 清空显示
        /// </summary>
        private void labSkoket_TextChanged(object sender, EventArgs e)
        {

            // Both branches blank the label, so text written to it from Receive or the PLC handler
            // is cleared as soon as it is set.
            if (labSkoket.Text != "")
            {

                labSkoket.Text = "";
            }
            else 
            {
                labSkoket.Text ="";
            }
          
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The components container owns timeSn and notifyIcon1, so disposing it releases both.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SiemensPLC_print));
            this.label3 = new System.Windows.Forms.Label();
            this.cboPrinters = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.textLog = new System.Windows.Forms.TextBox();
            this.labCount = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.labSkoket = new System.Windows.Forms.Label();
            this.text_port = new System.Windows.Forms.TextBox();
            this.text_ip = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.timeSn = new System.Windows.Forms.Timer(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.text_delay = new System.Windows.Forms.TextBox();
            this.ckPLC = new System.Windows.Forms.CheckBox();
            this.txtPlcIp = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textOotTime = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.picPreview = new System.Windows.Forms.PictureBox();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).BeginInit();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(21, 22);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(74, 25);
            this.label3.TabIndex = 2;
            this.label3.Text = "打印机:";
            // 
            // cboPrinters
            // 
            this.cboPrinters.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.cboPrinters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPrinters.Font = new System.Drawing.Font("微软雅黑", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cboPrinters.ForeColor = System.Drawing.Color.Orange;
            this.cboPrinters.FormattingEnabled = true;
            this.cboPrinters.Location = new System.Drawing.Point(116, 18);
            this.cboPrinters.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.cboPrinters.Name = "cboPrinters";
            this.cboPrinters.Size = new System.Drawing.Size(451, 32);
            this.cboPrinters.Sorted = true;
            this.cboPrinters.TabIndex = 3;
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("微软雅黑", 14.1F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button1.Location = new System.Drawing.Point(603, 16);
            this.button1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(131, 44);
            this.button1.TabIndex = 4;
            this.button1.Text = "打印测试";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // textLog
            // 
            this.textLog.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textLog.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.textLog.Location = new System.Drawing.Point(568, 64);
            this.textLog.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textLog.Multiline = true;
            this.textLog.Name = "textLog";
            this.textLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textLog.Size = new System.Drawing.Size(632, 362);
            this.textLog.TabIndex = 40;
            // 
            // labCount
            // 
            this.labCount.AutoSize = true;
            this.labCount.Font = new System.Drawing.Font("微软雅黑", 15.9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labCount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.labCount.Location = new System.Drawing.Point(883, 18);
            this.labCount.Name = "labCount";
            this.labCount.Size = new System.Drawing.Size(31, 35);
            this.labCount.TabIndex = 41;
            this.labCount.Text = "0";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.labSkoket);
            this.groupBox2.Controls.Add(this.text_port);
            this.groupBox2.Controls.Add(this.text_ip);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Font = new System.Drawing.Font("微软雅黑", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox2.Location = new System.Drawing.Point(25, 440);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox2.Size = new System.Drawing.Size(540, 101);
            this.groupBox2.TabIndex = 43;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "网络通信服务端";
            // 
            // labSkoket
            // 
            this.labSkoket.AutoSize = true;
            this.labSkoket.Location = new System.Drawing.Point(5, 84);
            this.labSkoket.Name = "labSkoket";
            this.labSkoket.Size = new System.Drawing.Size(0, 25);
            this.labSkoket.TabIndex = 2;
            this.labSkoket.TextChanged += new System.EventHandler(this.labSkoket_TextChanged);
            // 
            // text_port
            // 
            this.text_port.Location = new System.Drawing.Point(301, 39);
            this.text_port.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.text_port.Name = "text_port";
            this.text_port.Size = new System.Drawing.Size(125, 31);
            this.text_port.TabIndex = 1;
            this.text_port.Text = "20000";
            // 
            // text_ip
            // 
            this.text_ip.Location = new System.Drawing.Point(81, 39);
            this.text_ip.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.text_ip.Name = "text_ip";
            this.text_ip.Size = new System.Drawing.Size(143, 31);
            this.text_ip.TabIndex = 1;
            this.text_ip.Text = "127.0.0.1";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(227, 45);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(69, 25);
            this.label7.TabIndex = 0;
            this.label7.Text = "端口：";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(5, 45);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(87, 25);
            this.label6.TabIndex = 0;
            this.label6.Text = "IP地址：";
            // 
            // timeSn
            // 
            this.timeSn.Interval = 10000;
            this.timeSn.Tick += new System.EventHandler(this.timeSn_Tick);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.text_delay);
            this.groupBox1.Controls.Add(this.ckPLC);
            this.groupBox1.Controls.Add(this.txtPlcIp);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Font = new System.Drawing.Font("微软雅黑", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox1.Location = new System.Drawing.Point(571, 440);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox1.Size = new System.Drawing.Size(429, 101);
            this.groupBox1.TabIndex = 44;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "打印机PLC设置";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(341, 45);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 25);
            this.label1.TabIndex = 5;
            this.label1.Text = "x10ms";
            // 
            // text_delay
            // 
            this.text_delay.Location = new System.Drawing.Point(231, 39);
            this.text_delay.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.text_delay.Name = "text_delay";
            this.text_delay.Size = new System.Drawing.Size(103, 31);
            this.text_delay.TabIndex = 4;
            this.text_delay.TextChanged += new System.EventHandler(this.text_delay_TextChanged);
            // 
            // ckPLC
            // 
            this.ckPLC.AutoSize = true;
            this.ckPLC.Location = new System.Drawing.Point(231, -2);
            this.ckPLC.Margin = new System.Windows.Forms.Padding(4);
            this.ckPLC.Name = "ckPLC";
            this.ckPLC.Size = new System.Drawing.Size(186, 29);
            this.ckPLC.TabIndex = 3;
            this.ckPLC.Text = "使用贴标时长设置";
            this.ckPLC.UseVisualStyleBackColor = true;
            this.ckPLC.CheckedChanged += new System.EventHandler(this.ckPLC_CheckedChanged);
            // 
            // txtPlcIp
            // 
            this.txtPlcIp.Location = new System.Drawing.Point(81, 39);
            this.txtPlcIp.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.txtPlcIp.Name = "txtPlcIp";
            this.txtPlcIp.Size = new System.Drawing.Size(143, 31);
            this.txtPlcIp.TabIndex = 1;
            this.txtPlcIp.TextChanged += new System.EventHandler(this.txtPlcIp_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(5, 45);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(87, 25);
            this.label4.TabIndex = 0;
            this.label4.Text = "IP地址：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(116, 45);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 25);
            this.label2.TabIndex = 7;
            this.label2.Text = "x10ms";
            // 
            // textOotTime
            // 
            this.textOotTime.Location = new System.Drawing.Point(6, 39);
            this.textOotTime.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textOotTime.Name = "textOotTime";
            this.textOotTime.Size = new System.Drawing.Size(103, 31);
            this.textOotTime.TabIndex = 6;
            this.textOotTime.TextChanged += new System.EventHandler(this.textOotTime_TextChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.textOotTime);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Font = new System.Drawing.Font("微软雅黑", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox3.Location = new System.Drawing.Point(1006, 440);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(194, 101);
            this.groupBox3.TabIndex = 45;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "打印完成超时";
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "示例自动化设备公司";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // picPreview
            // 
            this.picPreview.BackColor = System.Drawing.Color.Gray;
            this.picPreview.ErrorImage = Properties.Resources.updating;
            this.picPreview.Location = new System.Drawing.Point(28, 64);
            this.picPreview.Margin = new System.Windows.Forms.Padding(0);
            this.picPreview.Name = "picPreview";
            this.picPreview.Size = new System.Drawing.Size(537, 362);
            this.picPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picPreview.TabIndex = 12;
            this.picPreview.TabStop = false;
            // 
            // SiemensPLC_print
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(1227, 588);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.labCount);
            this.Controls.Add(this.textLog);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cboPrinters);
            this.Controls.Add(this.picPreview);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "SiemensPLC_print";
            this.Text = "SiemensPLC_print";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SocketPrint_FormClosed);
            this.Load += new System.EventHandler(this.SocketPrint_Load);
            this.Resize += new System.EventHandler(this.LabelPrint_Resize);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cboPrinters;
        private System.Windows.Forms.Button button1;
        /// <summary>
        /// Shows the GIF while Print runs and the exported preview afterwards; its size is passed
        /// to the export in PrintPreview.
        /// </summary>
        private System.Windows.Forms.PictureBox picPreview;
        private System.Windows.Forms.TextBox textLog;
        /// <summary>
        /// Shows 0 from the designer until the first successful print shows 1.
        /// </summary>
        private System.Windows.Forms.Label labCount;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label labSkoket;
        /// <summary>
        /// Read once by SoketServer during Load; later edits have no effect on the listener.
        /// </summary>
        private System.Windows.Forms.TextBox text_port;
        private System.Windows.Forms.TextBox text_ip;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Timer timeSn;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtPlcIp;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox text_delay;
        private System.Windows.Forms.CheckBox ckPLC;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textOotTime;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.NotifyIcon notifyIcon1;

    }
}
