using System;

namespace Devart.Obreza.Net
{
	/// <summary>
	/// Represents the origin, category and type of the rised events.
	/// </summary>
	public class ClientEventArgs
	{
		string origin = null;
		string category = null;
		string type = null;
		string payload = null;

		public ClientEventArgs()
		{

		}

		/// <summary>
		/// Origin source from Desktop or Embedded Machine Agent.
		/// </summary>
		public string Origin
		{
			get { return this.origin; }
			set { this.origin = value; }
		}

		/// <summary>
		/// A category of some job.
		/// </summary>
		public string Category
		{
			get { return this.category; }
			set { this.category = value; }
		}

		/// <summary>
		/// Job type.
		/// </summary>
		public string Type
		{
			get { return this.type; }
			set { this.type = value; }
		}
		
		/// <summary>
		/// Additional info about the job.
		/// </summary>
		public string Payload
		{
			get { return this.payload; }
			set { this.payload = value; }
		}
	}
}
