// Plain replacement of the UnityHTTP library (namespace HTTP): the answer to a Request - its status
// code and body.
using System.Text;

namespace HTTP
{
	public class Response
	{
		public int status;
		public byte[] Bytes;

		public Response(int i_status, byte[] i_bytes)
		{
			status = i_status;
			Bytes = i_bytes;
		}

		/// <summary>
		/// The body as UTF-8 text.
		/// </summary>
		public string Text
		{
			get { return (Bytes != null) ? Encoding.UTF8.GetString(Bytes) : string.Empty; }
		}
	}
}
