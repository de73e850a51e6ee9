/*
 * Downloads an HTTP resource into an in-memory byte buffer, first uploading a POST body when one
 * is set, and reports progress as it goes. Execute runs the whole exchange. It resets the counters
 * and the last error, writes the body in 512-byte slices, then reads the response in 512-byte
 * slices into the nested HttpContent. It raises StateChange at each phase and Processing before
 * each slice. HttpGet, HttpGetString and HttpPost only set the URI and method and then call
 * Execute, so they share and overwrite the same instance state.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;

namespace TalneRia
{
	/// <summary>
	/// Http文件读取类
	/// </summary>
	public class HttpFileReader
	{
		/// <summary>
		/// Http文件读取类
		/// </summary>
		public HttpFileReader()
		{
		}

		public HttpFileReader( Uri vUri )
		{
			this.myUri = vUri ;
		}

		public HttpFileReader( string strUri )
		{
			this.myUri = new Uri( strUri );
		}

		public HttpFileReader( string strMethod , string strUri )
		{
			// Goes through the Method setter, so the verb is upper-cased and trimmed, e.g. " post
			// " becomes "POST".
			this.Method = strMethod ;
			this.myUri = new Uri( strUri ) ;
		}
		
#region HTTP URL

		public string CombineURL( string BaseUrl , string strUrl )
		{
			return StringPathHelper.HttpPathHelper.Combine( BaseUrl , strUrl ) ;
		}
	 
		protected Uri myUri = null ;

		public Uri Uri
		{
			get
			{
				return this.myUri ;
			}
			set
			{
				this.myUri = value ;
			}
		}

		public string UriString
		{
			get
			{
				return this.myUri.AbsoluteUri ;
			}
			set
			{
				this.myUri = new Uri( value );
			}
		}

#endregion

#region Program status
		
		/// <summary>
		/// Holds the byte total of the current phase: the POST body length while uploading, then
		/// the response ContentLength while downloading, which HttpWebResponse reports as -1 when
		/// the server sends no length.
		/// </summary>
		protected int intTotalBytes = 0 ;
		
		//文件大小
		public int TotalBytes
		{
			get
			{
				return this.intTotalBytes ;
			}
		}

		//已经完成读取的字节数
		protected int intCompleteBytes = 0 ;

		public int CompleteBytes
		{
			get
			{
				return this.intCompleteBytes ;
			}
		}
		
		/// <summary>
		/// Holds one of the Program* constants; only InnerSetState assigns it, so each change also
		/// raises StateChange.
		/// </summary>
		protected int intState = 0 ;

		//状态值：可读取 State 属性
		public int State
		{
			get
			{
				return this.intState ;
			}
		}

		private EventHandler stateChangeHandler = null ;

		//StateChange 事件允许跟踪状态的变化，这样可以更新用户界面，以棒助用户知道程序正在工作
		public event EventHandler StateChange
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add
			{
				stateChangeHandler += value ;
			}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove
			{
				stateChangeHandler -= value ;
			}
		}

		//设置状态值，并触发 StateChange 事件
		protected void InnerSetState( int vState )
		{
			this.intState = vState ;
			// Handlers get null EventArgs and run synchronously on the thread that is executing
			// Execute.
			if ( stateChangeHandler != null )
				stateChangeHandler( this , null ) ;
		}

		private EventHandler processingHandler = null ;

		//Processing 事件允许逐字节显示程序的工作状态，程序会在一个循环里读取文件，所以我们可以不断触发 Processing 事件进取程序的工作状态
		public event EventHandler Processing
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add
			{
				processingHandler += value ;
			}
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove
			{
				processingHandler -= value ;
			}
		}

		//触发 Processing 事件
		protected void OnProcessing()
		{
			if ( processingHandler != null )
				processingHandler( this , null ) ;
		}

		//存储程序运行过程中遇到的最后一个错误的实例（Exception），它在读取文件的过程中可能会产生，从本质上是.Net的一个类型（所有.Net所引发的错误都是 Exception的子类），你可以通过捕获他来了解错误的情况
		protected Exception myLastException = null ;

		/// <summary>
		/// Cleared at the start of each Execute and set only in its catch block, so it is null
		/// after a successful or cancelled run.
		/// </summary>
		public Exception LastException
		{
			get
			{
				return this.myLastException ;
			}
		}

		//程序运行所需要的时间（毫秒）
		protected int intTickCount = 0 ;
		
		/// <summary>
		/// Elapsed milliseconds of the last Execute, from two Environment.TickCount readings; it is
		/// written on the success, cancel and error paths alike.
		/// </summary>
		public int TickCount
		{
			get
			{
				return this.intTickCount ;
			}
		}

#endregion
		
#region Http send/recv

		//POST数据
		protected byte[] bsPostData = null ;

		/// <summary>
		/// Sent only when the method is POST and the array is non-empty; it is kept between calls,
		/// so a later POST without new data resends it.
		/// </summary>
		public byte[] PostData
		{
			get
			{
				return this.bsPostData ;
			}
			set
			{
				this.bsPostData = value ;
			}
		}

		//保存请求的方法，可以是"GET","POST"两种
		protected string strMethod = "GET" ;

		public string Method
		{
			get
			{
				return this.strMethod ;
			}
			set
			{
				this.strMethod = value.ToUpper().Trim() ;
			}
		}

		//保存响应的主体
		protected HttpContent myResponseContent = new HttpContent() ;

		public HttpContent ResponseContent
		{
			get
			{
				return this.myResponseContent ;
			}
		}

#endregion

#region Http Call

		//保存执行过程中“取消标志”的值，如果用户点击“取消”按钮，它将被设置为 true
		protected bool bolCancelFlag = false ;

		//如果用户终止读取文件的进程，可调用Cancel方法将变量 bolCancelFlag赋值 true
		public void Cancel()
		{
			// Only sets the flag. Execute clears it when it starts, so a call before Execute has
			// no effect, and during Execute it is noticed at the next slice.
			this.bolCancelFlag = true ;
		}

		//通过该方法可判断文件是否被取消，如果标志位被设置为true，意味着该进程被取消，状态值被设置为 ProgramCancel ，方法返回 true ，程序停止工作，否则返回 false，继续工作
		protected bool IsCancel()
		{
			// Besides answering, this moves State to ProgramCancel, so it belongs only where a
			// cancel should be reported.
			if ( bolCancelFlag )
			{
				InnerSetState( ProgramCancel ) ;
				return true ;
			}
			else
			{
				return false ;
			}
		}

		//Http GET
		public bool HttpGet( string strUri )
		{
			this.myUri = new Uri( strUri ) ;
			this.strMethod = "GET" ;
			return this.Execute();
		}

		//得到Http GET返回的文本内容
		public string HttpGetString( string strUri )
		{
			this.myUri = new Uri( strUri ) ;
			this.strMethod = "GET" ;
			// Returns null on error or cancel; the text is decoded with the charset taken from
			// Content-Type.
			if ( this.Execute() )
				return this.myResponseContent.ToString() ;
			else
				return null ;
		}

		//Http POST
		public bool HttpPost( string strUri , byte[] vPostData )
		{
			this.myUri = new Uri( strUri ) ;
			this.strMethod = "POST" ;
			this.bsPostData = vPostData ;
			return this.Execute();
		}

		//常量
		protected const int ProgramWaitting = 0 ;
		/// <summary>
		/// Execute normally moves State through Waitting, Request (only for a POST with data),
		/// Receive, Response and Complete; Cancel and Error are the other final states.
		/// </summary>
		protected const int ProgramRequest = 1 ;
		protected const int ProgramReceive = 2 ;
		protected const int ProgramResponse = 3 ;
		protected const int ProgramComplete = 4 ;
		protected const int ProgramError = 5 ;
		protected const int ProgramCancel = 6 ;

		//读取文件 HTTP 文件的全过程，从发送请求、接收请求、静静的读取，都在此进行
		public bool Execute()
		{
			int intTickCount1 = Environment.TickCount ;
			
			try
			{
				this.myLastException = null ;
				this.bolCancelFlag = false ;
				this.intTotalBytes = 0 ;
				this.intCompleteBytes = 0 ;
				this.myResponseContent.Clear() ;

				//状态准备
				this.InnerSetState( ProgramWaitting ) ;

				// A non-HTTP scheme yields another WebRequest type, so the cast throws and the run
				// ends in the catch block.
				HttpWebRequest myHttp = (HttpWebRequest)WebRequest.Create( this.myUri ) ;
				myHttp.Method = this.strMethod ;

				System.IO.Stream s ;

				// The comparison ignores case because HttpGet and HttpPost assign strMethod
				// directly; a POST with null or empty data skips the upload and goes straight to
				// the response.
				if ( string.Compare( this.strMethod , "POST" , true ) == 0 && bsPostData != null && bsPostData.Length > 0 )
				{
					this.intTotalBytes = this.bsPostData.Length ;
					this.intCompleteBytes = 0 ;
					InnerSetState( ProgramRequest ) ;

					s = myHttp.GetRequestStream();
					// Writes at most 512 bytes per pass and raises Processing before each; e.g. a
					// 1000-byte body is written as 512 then 488.
					for( ; ! bolCancelFlag && intCompleteBytes < intTotalBytes ; intCompleteBytes += 512 )
					{
						OnProcessing() ;
						s.Write( this.bsPostData , this.intCompleteBytes , Math.Min( 512 , this.intTotalBytes - this.intCompleteBytes ) );
					}
					
					s.Close();

					if ( this.IsCancel() )
					{
						this.intTickCount = Environment.TickCount - intTickCount1 ;
						return false ;
					}
				}
                
				//获取响应
				InnerSetState( ProgramReceive ) ;

				// GetResponse throws WebException for error status codes, so such replies end as
				// ProgramError rather than being read.
				HttpWebResponse myResponse = (HttpWebResponse)myHttp.GetResponse();
				s = myResponse.GetResponseStream();

				//读取响应
				InnerSetState( ProgramResponse ) ;

				this.intTotalBytes = (int)myResponse.ContentLength ;
				this.intCompleteBytes = 0 ;
						
				this.myResponseContent.strContentEncoding = myResponse.ContentEncoding ;
				this.myResponseContent.strContentType = myResponse.ContentType ;
				this.myResponseContent.myResponseUri = myResponse.ResponseUri ;
				this.myResponseContent.intStatusCode = myResponse.StatusCode ;
				this.myResponseContent.strMethod = myResponse.Method ;

				byte[] bs = new byte[512] ;
				// Stops at end of stream, on cancel, or when the content buffer reports full; the
				// last case ends early, without error, and still returns true.
				while( ! bolCancelFlag )
				{
					OnProcessing() ;

					int c = s.Read( bs , 0 , bs.Length ) ;
					if ( c == 0 )
					{
						//读取结束
						break;
					}

					this.myResponseContent.Add( bs , c );

					if ( this.myResponseContent.BufferFull() )
					{
						//缓冲区满
						break ;
					}
				}

				s.Close();
				myResponse.Close();

				if ( this.IsCancel() )
				{
					this.intTickCount = Environment.TickCount - intTickCount1 ;
					return false ;
				}

				this.InnerSetState( ProgramComplete ) ;

				this.intTickCount = Environment.TickCount - intTickCount1 ;

				return true ;
			}
			catch( Exception ex )
			{
				// Any exception from creating the request, writing, GetResponse or reading lands
				// here; State becomes ProgramError and the exception is kept for LastException.
				this.InnerSetState( ProgramError ) ;
				this.myLastException = ex ;
				this.intTickCount = Environment.TickCount - intTickCount1 ;
				return false ;
			}
		}

#endregion
		
		/// <summary>
		/// Http响应内容
		/// </summary>
		public class HttpContent : ByteBufferBase
		{
			internal void Add( byte[] bs , int Length )
			{
				this.InnerAdd( bs , 0 , Length ) ;
			}

			/// <summary>
			/// 最大缓冲区字节数量，如果超过了该数量就不读取了
			/// </summary>
			public int MaxCount
			{
				set
				{
					this.InnerSetMaxCount( value );
				}
				get
				{
					return intMaxCount ;
				}
			}

			//字符编码
			internal string strContentEncoding = null ;
			//字符编码
			public string ContentEncoding
			{
				get
				{
					return strContentEncoding ;
				}
			}

			//内容类型
			internal string strContentType = null ;

			//内容类型
			public string ContentType
			{
				get
				{
					return strContentType ;
				}
			}

			//资源简短路径
			internal Uri myResponseUri = null ;
			
			//资源简短路径
			public Uri ResponseUri
			{
				get
				{
					return myResponseUri ;
				}
			}

			//状态码
			internal HttpStatusCode intStatusCode = HttpStatusCode.OK ;

			//状态码
			public HttpStatusCode StatusCode
			{
				get
				{
					return intStatusCode ;
				}
			}

			//请求方法
			internal string strMethod = null ;

			//请求方法
			public string Method
			{
				get
				{
					return strMethod ;
				}
			}
			
			//从内容类型中取得字符集编码
			private System.Text.Encoding GetCharsetEncoding()
			{
				// Takes the text after "charset=" up to the next ';', then trims spaces and
				// quotes; e.g. "text/html; charset=\"utf-8\"; x=1" gives utf-8. A missing
				// Content-Type, a missing charset or a name that GetEncoding rejects falls back to
				// Encoding.Default.
				if ( strContentType != null )
				{
					int index = strContentType.IndexOf( "charset=" , StringComparison.OrdinalIgnoreCase ) ;
					if ( index >= 0 )
					{
						string strCharset = strContentType.Substring( index + 8 ).Split( ';' )[0].Trim().Trim( '"' ) ;
						try
						{
							return System.Text.Encoding.GetEncoding( strCharset ) ;
						}
						catch( ArgumentException )
						{
						}
					}
				}
				return System.Text.Encoding.Default ;
			}

			public override string ToString()
			{
				System.Text.Encoding myEncoding = GetCharsetEncoding();

				string str1 = myEncoding.GetString( bsBuffer , 0 , intCount );
				return str1 ;
			}

			public void Save( string vFileName )
			{
				// With an empty buffer no file is created or truncated.
				if ( intCount > 0 )
				{
					using( FileStream myStream = new FileStream( vFileName , FileMode.Create , FileAccess.Write ) )
					{
						//HTTP响应数据的长度
						myStream.Write( this.bsBuffer , 0 , this.intCount ) ;
						myStream.Close();
					}
				}
			}
		}
	}
}
