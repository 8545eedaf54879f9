using System;
using System.Collections;
using System.IO;
using System.Text;
using DravaTo;
using Xunit;

namespace CSharpIdcardToWz.Tests
{
    /// <summary>
    /// ReadCardId through the stand-in reader, whose card is the folder card/ in the current directory.
    /// </summary>
    public class ReadCardIdTests
    {
        static readonly byte[] Photo = { 66, 77, 1, 2, 3 };

        static void LayCard(string sex, bool withPhoto)
        {
            if (Directory.Exists("card"))
                Directory.Delete("card", true);
            Directory.CreateDirectory("card");
            string text = "李四".PadRight(15) + sex + "01" + "19851231" + "上海市黄浦区中山东一路2号".PadRight(35)
                + "310101198512310021" + "上海市公安局".PadRight(15) + "20150101" + "20350101";
            File.WriteAllBytes("card/wz.txt", Encoding.BigEndianUnicode.GetBytes(text.PadRight(128)));
            if (withPhoto)
                File.WriteAllBytes("card/ZP.bmp", Photo);
        }

        static string Read(string port, out Hashtable ht)
        {
            return new IDInterfaceInvoke().ReadCardId(port, out ht);
        }

        [Fact]
        public void ReadsEveryFieldAndTakesThePhoto()
        {
            LayCard("男", true);
            Assert.Equal("Success", Read("1001", out Hashtable ht));
            Assert.Equal("李四", ht["Name"]);
            Assert.Equal((short)1, ht["Sex"]);
            Assert.Equal("310101198512310021", ht["CertNo"]);
            Assert.Equal("19851231", ht["Birthday"]);
            Assert.Equal("上海市黄浦区中山东一路2号", ht["Address"]);
            Assert.Equal(Photo, (byte[])ht["Photo"]);
            Assert.False(File.Exists(Path.Combine(AppContext.BaseDirectory, "ZP.bmp")));
        }

        [Fact]
        public void FemaleGivesSexZeroAndNoPhotoGivesNull()
        {
            LayCard("女", false);
            Read("1", out Hashtable ht);
            Assert.Equal((short)0, ht["Sex"]);
            Assert.Null(ht["Photo"]);
        }

        [Fact]
        public void EachFailureThrowsItsOwnMessage()
        {
            LayCard("男", false);
            Assert.Equal("初始化卡失败，检查设备连接是否正常", Assert.Throws<Exception>(() => Read("17", out _)).Message);
            File.Delete("card/wz.txt");
            Assert.Equal("身份证阅读器读取基本信息失败！", Assert.Throws<Exception>(() => Read("1001", out _)).Message);
            Directory.Delete("card");
            Assert.Equal("身份证阅读器认证失败！", Assert.Throws<Exception>(() => Read("1001", out _)).Message);
        }
    }
}
