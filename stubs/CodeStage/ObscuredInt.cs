// Stand-in for the anti-cheat library: an int holder; here it keeps the value plainly.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		private int value;

		public ObscuredInt(int value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.value; }

		public override string ToString() { return value.ToString(); }
	}
}
