/*
 * Reads one identity card through the Comm.IShengDun reader and returns its fields in a Hashtable.
 * The steps run in order: open the port, authenticate, read content, load a photo file and a
 * fixed-width text file from disk, then slice the decoded text at fixed character offsets. Each of
 * the three failed status checks calls CloseComm before throwing, and the success path closes the
 * port before returning.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using Comm;

namespace DravaTo
{
    public class IDInterfaceInvoke
    {
        /// <summary>
        /// Instance buffers are reused across calls, so bytes not overwritten by a later read keep
        /// their earlier values.
        /// </summary>
        public byte[] data = new byte[256];
        public char[] chardata = new char[256];
        /// <summary>
        /// 获取数据包信息
        /// </summary>
        /// <param name="port">端口信息</param>
        /// <param name="ht">身份证读取信息集合</param>
        /// <returns></returns>
        public string ReadCardId(string port, out Hashtable ht)
        {
            // int.Parse throws on a non-numeric port before any device call, and a zero return
            // counts as failure.
            var port1 = Comm.IShengDun.InitComm(int.Parse(port)); //端口
            Hashtable exMsgHt = new Hashtable();
            int result;
            if (port1 != 0)  //成功
            {
                result = Comm.IShengDun.Authenticate();
                if (result == 1)  //认证成功
                {
                    byte[] PhotoBmpBytes = null;
                    int resu = Comm.IShengDun.Read_Content(1);
                    if (resu == 1)  //读4卡成功
                    {
                        //解码方法
                        //获取图片
                        String PhotoFilePath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "ZP.bmp";
                        // The photo is optional: if no file exists, null is stored under "Photo".
                        // Deleting it after reading means a later call gets an image only if the
                        // file is written again.
                        if (File.Exists(PhotoFilePath))
                        {
                            PhotoBmpBytes = File.ReadAllBytes(PhotoFilePath);
                            File.Delete(PhotoFilePath);
                        }
                        // This path uses the current directory while the photo uses the
                        // application base, and the two can differ. OpenOrCreate creates an empty
                        // file when none exists, so Read returns 0 and the fields come from
                        // whatever the buffer already held.
                        using (FileStream fs = new FileStream(Path.Combine(System.Environment.CurrentDirectory, "wz.txt"), FileMode.OpenOrCreate))
                        {
                            fs.Read(data, 0, data.Length);
                            fs.Close();
                        }
                        Decoder decoder = Encoding.BigEndianUnicode.GetDecoder();
                        // 256 bytes decode to 128 UTF-16 characters, and the highest offset used
                        // (110) fits. For example, Name's characters 0–14 come from bytes 0–29.
                        decoder.GetChars(data, 0, data.Length, chardata, 0);
                        string strData = new string(chardata);
                        //姓名
                        string Name = strData.Substring(0, 15).Trim();
                        //性别
                        string Sex1 = strData.Substring(15, 1).Trim();
                        //民族
                        string Nation = strData.Substring(16, 2).Trim();
                        //出生日期
                        string Birthday = strData.Substring(18, 8).Trim();
                        //地址
                        string Address = strData.Substring(26, 35).Trim();
                        //身份证号
                        string ID = strData.Substring(61, 18).Trim();
                        //签发机关
                        string IDDepartment = strData.Substring(79, 15).Trim();
                        //有效期开始日期
                        string Expire = strData.Substring(94, 8).Trim();
                        //有效期结束日期
                        string Expire2 = strData.Substring(102, 8).Trim();
                        // Only "1" maps to 1. Anything else, including an empty field, maps to 0.
                        short sex = (short)((Sex1 == "1") ? 1 : 0);
                        //添加到返回Hashtable
                        exMsgHt.Add("Name", Name);
                        // Nation, issuing department and both validity dates are parsed but never
                        // added, so only six keys are returned.
                        exMsgHt.Add("Sex", sex);
                        exMsgHt.Add("CertNo", ID);
                        exMsgHt.Add("Birthday", Birthday);
                        exMsgHt.Add("Address", Address);
                        exMsgHt.Add("Photo", PhotoBmpBytes);
                        // ht is assigned only here, because every other path throws.
                        ht = exMsgHt;
                        Comm.IShengDun.CloseComm();
                        return "Success";
                    }
                    else
                    {
                        IShengDun.CloseComm();
                        throw new Exception("身份证阅读器读取基本信息失败！");
                    }
                }
                else
                {
                    IShengDun.CloseComm();
                    throw new Exception("身份证阅读器认证失败！");
                }
            }
            else
            {
                IShengDun.CloseComm();
                throw new Exception("初始化卡失败，检查设备连接是否正常");
            }
        }
    }
}
