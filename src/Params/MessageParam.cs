namespace Worker.Params
{
	/// <summary>
	/// Each instance takes the next id from a shared counter, starting at 1; the increment is not
	/// synchronized.
	/// </summary>
	class MessageParam
	{
		private int id;
		static int Id_General;
		public MessageParam()
		{
			Id_General++;
			Id = Id_General;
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
