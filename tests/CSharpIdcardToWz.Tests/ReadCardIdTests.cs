/*
 * Each test writes a card into the folder card/ in the current directory, wz.txt as big-endian
 * UTF-16 text and ZP.bmp when a photo is wanted, then calls ReadCardId and checks either the
 * Hashtable fields or the exception message.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using DravaTo;
using Xunit;

namespace CSharpIdcardToWz.Tests
{
    // Each test lays its own card on the stand-in reader: the folder card/ in the current directory.
    public class ReadCardIdTests
    {
        static readonly byte[] Photo = { 66, 77, 1 };

        static void LayCard(string sex, bool withPhoto)
        {
            // Clearing the folder first keeps a previous test's files out, since all tests share
            // one current directory.
            if (Directory.Exists("card"))
                Directory.Delete("card", true);
            Directory.CreateDirectory("card");
            // The fields are fixed-width: name 15 characters, sex 1, "01" 2, birthday 8, address
            // 35 and certificate number 18, which puts the sex at offset 15 and the number at 61.
            string text = "李四".PadRight(15) + sex + "01" + "19851231" + "上海市黄浦区".PadRight(35) + "310101198512310021";
            // 128 characters at two bytes each give 256 bytes.
            File.WriteAllBytes("card/wz.txt", Encoding.BigEndianUnicode.GetBytes(text.PadRight(128)));
            if (withPhoto)
                File.WriteAllBytes("card/ZP.bmp", Photo);
        }

        static string Read(string port, out Hashtable ht) => new IDInterfaceInvoke().ReadCardId(port, out ht);

        static string Failure(string port) => Assert.Throws<Exception>(() => Read(port, out _)).Message;

        [Fact]
        public void ReadsEveryFieldAndTakesThePhoto()
        {
            LayCard("1", true);
            Assert.Equal("Success", Read("1001", out Hashtable ht));
            Assert.Equal("李四", ht["Name"]);
            Assert.Equal((short)1, ht["Sex"]);
            Assert.Equal("310101198512310021", ht["CertNo"]);
            Assert.Equal("19851231", ht["Birthday"]);
            Assert.Equal("上海市黄浦区", ht["Address"]);
            Assert.Equal(Photo, (byte[])ht["Photo"]);
            Assert.False(File.Exists(Path.Combine(AppContext.BaseDirectory, "ZP.bmp")));
        }

        [Fact]
        public void FemaleGivesSexZeroAndNoPhotoGivesNull()
        {
            LayCard("2", false);
            Read("1", out Hashtable ht);
            Assert.Equal((short)0, ht["Sex"]);
            Assert.Null(ht["Photo"]);
        }

        [Fact]
        public void EachFailureThrowsItsOwnMessage()
        {
            LayCard("1", false);
            // Port 17 lies outside both ranges, 1–16 and 1001–1016.
            Assert.Equal("初始化卡失败，检查设备连接是否正常", Failure("17"));
            File.Delete("card/wz.txt");
            Assert.Equal("身份证阅读器读取基本信息失败！", Failure("1001"));
            // A non-recursive delete works because the folder is empty by now.
            Directory.Delete("card");
            Assert.Equal("身份证阅读器认证失败！", Failure("1001"));
        }
    }
}
