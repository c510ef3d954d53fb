namespace Worker.Params
{
	/// <summary>
	/// Each instance takes the next id from a shared counter, starting at 1; the increment is atomic,
	/// so threads finishing together never take the same id.
	/// </summary>
	class MessageParam
	{
		private int id;
		static int Id_General;
		public MessageParam()
		{
			Id = System.Threading.Interlocked.Increment(ref Id_General);
		}
		private object _Data;
		public object Data
		{
			get { return _Data; }
			set { _Data = value; }
		}

		public int Id
		{
			get
			{
				return id;
			}

			set
			{
				id = value;
			}
		}
	}
}
