using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Auto3dBuilderServer.tools
{
    public class FileTransferHelper
    {

        /// <summary>
        /// Returns true at once if the local file already exists, without checking its size or
        /// content; a failed download removes its partial file, so only a complete one is kept.
        /// </summary>
        static public bool download(String url, string localfile)
        {
            bool downloaded = false;
            long startPos = 0;
            //文件流 
            FileStream fs;
            Stream myStream = null;
            //下载的文件是否存在
            if (File.Exists(localfile))
            {
                return true;
            }
            else
            {
                //本地不存在要下载的文件，创建，代表从0开始下载 
                fs = new FileStream(localfile, FileMode.Create);
                // startPos is always 0 here, so the range request below never runs and every
                // download starts from byte zero.
                startPos = 0;
            }
            try
            {
                //打开远程连接，远程文件 
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                //设置从什么位置开始下载 
                if (startPos > 0)
                {
                    request.AddRange((int)startPos);
                }
                //获取远程文件的Response对象
                myStream = request.GetResponse().GetResponseStream();
                //创建一个byte读取流
                byte[] btContent = new byte[512];
                //读流   读取网络数据流放到btcontent数据流中
                int intSize = myStream.Read(btContent, 0, btContent.Length);
                // Read returns 0 only at end of stream; a short read just writes fewer bytes.
                while (intSize > 0)
                {
                    //写文件  从流中将二进制数据写到文件中 
                    fs.Write(btContent, 0, intSize);
                    intSize = myStream.Read(btContent, 0, btContent.Length);
                }
                //关闭文件流 
                fs.Close();
                //关闭网络远程连接流 
                myStream.Close();
                downloaded = true;
            }
            catch (Exception)
            {
                // On failure the network stream and the partly written file are closed, and the
                // file is removed so that the early return above cannot take it as complete.
                myStream?.Close();
                fs.Close();
                File.Delete(localfile);
                downloaded = false;
            }
            return downloaded;
        }

    }
}
