using System;

namespace GalriVo.Inverse
{
	/// <summary>
	/// A completion callback kept by the content loaders: either a plain handler, or a handler that
	/// also gets back the parameter it was registered with (for example the Image of an image load).
	/// </summary>
	public class MessageHandler<T>
	{
		protected Action<T> m_Handler;
		protected Action<T, object> m_ParamHandler;
		protected object m_Param;

		public MessageHandler(Action<T> handler)
		{
			m_Handler = handler;
		}

		public MessageHandler(Action<T, object> handler, object param)
		{
			m_ParamHandler = handler;
			m_Param = param;
		}

		public void Notify(T message)
		{
			if (m_Handler != null) {
				m_Handler(message);
			}

			if (m_ParamHandler != null) {
				m_ParamHandler(message, m_Param);
			}
		}

		public object getParam()
		{
			return m_Param;
		}
	}
}
