/*
 * Wraps web, FTP and disk input and output for XML and text. Synchronous helpers fetch and parse
 * XML over HTTP, post form data, download a file by FTP, read XML from disk, write text and create
 * folders. The last parsed document is kept in xmldoc and also returned. An asynchronous read
 * takes two steps: ReadXMLweb with a callback starts the request, and that callback passes its
 * IAsyncResult to ReadAsyncXML. An asynchronous post takes three steps: SendAndRecieveXMLweb opens
 * the request stream, its callback calls OnGetRequestStream to write the body and start the
 * response, and the response callback again uses ReadAsyncXML.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Linq;
using System.Net;
using System.Text;

namespace Object2d
{
    public class JalteTecIO
    {

        private XDocument xmldoc = new XDocument();

        public JalteTecIO()
        {
        }

        /// <summary>
        /// Blocks until the whole response body is read as text, then parses it. A body that is not
        /// XML makes XDocument.Parse throw.
        /// </summary>
        public XDocument ReadXMLweb(string s)
        {
            HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(s);
            StreamReader temp;
            string resultXML = "";
            using (HttpWebResponse response = myRequest.GetResponse() as HttpWebResponse)
            {
                temp = new StreamReader(response.GetResponseStream());
                resultXML = temp.ReadToEnd();

            }
            // Parsing can follow disposal of the response because the text was already read into
            // resultXML.
            xmldoc = XDocument.Parse(resultXML);
            temp.Close();

            return xmldoc;
        }

        public void WebPost(string uri, string parameters)
        {
            // encode the parameters into a byte array
            ASCIIEncoding encoding = new ASCIIEncoding();
            byte[] bytes = encoding.GetBytes(parameters);

            // create our webrequest object using the uri
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri);

            // set the method and all the correct headers
            req.Method = "POST";
            req.ContentType = "application/x-www-form-urlencoded";
            // The length is fixed before writing and must equal the bytes sent, so both this count
            // and the writer below use ASCII.
            req.ContentLength = bytes.Length;

            // GetRequestStream returns the stream we need to write to
            var os = new StreamWriter(req.GetRequestStream(), Encoding.ASCII);
            // write out our parameters
            os.Write(parameters);
            os.Close();

            // ok, let's see what the server has to say!
            StreamReader myStream = new StreamReader(req.GetResponse().GetResponseStream());
            var responseText = myStream.ReadToEnd();
            myStream.Close();

        }

        public void ReadXMLweb(AsyncCallback ar, string s)
        {
            HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(s);
            // The request itself is passed as the async state so the callback can give it to
            // EndGetResponse through ReadAsyncXML.
            myRequest.BeginGetResponse(ar, myRequest);
        }

        public XDocument ReadAsyncXML(IAsyncResult asynchronusResult)
        {
            xmldoc = new XDocument();

            try
            {
                // AsyncState must be the HttpWebRequest passed to BeginGetResponse, as ReadXMLweb
                // and OnGetRequestStream both do.
                HttpWebRequest myRequest = (HttpWebRequest)asynchronusResult.AsyncState;
                using (HttpWebResponse myResponse = (HttpWebResponse)myRequest.EndGetResponse(asynchronusResult))
                using (Stream stream = myResponse.GetResponseStream())
                {
                    // reading here as XML
                    xmldoc = XDocument.Load(stream);
                    stream.Close();
                    myResponse.Close();

                    return xmldoc;
                }
            }
            catch
            {
                // Any failure returns null instead of throwing, whether it is a network error, an
                // HTTP error status or invalid XML, so callers must check for null.
                return null;
            }
        }

        public void SendAndRecieveXMLweb(AsyncCallback ar, string s)
        {
            HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(s);
            myRequest.Method = "POST";
            myRequest.ContentType = "text/plain";
            // Only this last ContentType assignment takes effect.
            myRequest.ContentType = "application/x-www-form-urlencoded";

            // Only the request stream is opened here. The caller's callback must call
            // OnGetRequestStream with the body and a response callback to finish the post.
            myRequest.BeginGetRequestStream(ar, myRequest);
        }

        public void OnGetRequestStream(IAsyncResult iar, AsyncCallback ar, string vars)
        {
            HttpWebRequest myRequest = (HttpWebRequest)iar.AsyncState;

            //Get the request stream
            Stream reqstr = myRequest.EndGetRequestStream(iar);

            // This body is UTF-8, unlike the ASCII body in WebPost.
            byte[] bytes = Encoding.UTF8.GetBytes(vars);
            reqstr.Write(bytes, 0, bytes.Length);

            if (reqstr != null)
                reqstr.Close();
            // The response callback receives myRequest as its state, so it can call ReadAsyncXML.
            myRequest.BeginGetResponse(new AsyncCallback(ar), myRequest);
        }


        public byte[] FTPDownload(string s, string s2, string user, string pass)
        {
            string remoteUri = s;
            string filename = s2;
            string username = user;
            string password = pass;


            // Get the object used to communicate with the server.
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(remoteUri + "/" + System.IO.Path.GetFileName(filename));
            request.Method = WebRequestMethods.Ftp.DownloadFile;
            request.Credentials = new NetworkCredential(username, password);
            request.UsePassive = true;
            request.UseBinary = true;
            request.KeepAlive = false;

            request.ContentLength = 50000000;

            // Set buffer size...50MB
            int bufferSize = 50000000;

            // Get the ftp response stream.
            FtpWebResponse response = (FtpWebResponse)request.GetResponse();
            Stream responseStream = response.GetResponseStream();


            byte[] contents;

            using (BinaryReader br = new BinaryReader(responseStream))
            {
                // ReadBytes stops at end of stream or at bufferSize, so it returns at most
                // 50,000,000 bytes and a smaller file returns just its own length.
                contents = br.ReadBytes(bufferSize);
                br.Close();
            }
            responseStream.Close();
            response.Close();
            return contents;



        }

        public void CreateFolder(string s)
        {
            DirectoryInfo di = new DirectoryInfo(s);
            // The folder is created only when it is missing, so an existing folder is left as it
            // is.
            if (!di.Exists)
            {
                di.Create();
            }
        }

        public XDocument ReadXMLFile(string s)
        {
            // The file is opened read-only, and FileMode.Open throws if the file does not exist.
            using (FileStream fs = File.Open(s, FileMode.Open, FileAccess.Read))
            {
                xmldoc = XDocument.Load(fs);

                fs.Close();
            }

            return xmldoc;
        }

        public void WriteFile(string s, string s2)
        {
            // StreamWriter given a path creates the file or overwrites it.
            using (StreamWriter outFile = new StreamWriter(s))
            {
                outFile.Write(s2);
            }
        }



    }
}
