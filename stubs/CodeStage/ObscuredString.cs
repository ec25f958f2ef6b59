// Stand-in for the anti-cheat library: a string holder; here it keeps the value plainly.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredString
	{
		private string value;

		public ObscuredString(string value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredString(string value) { return new ObscuredString(value); }
		public static implicit operator string(ObscuredString value) { return value.value; }

		public override string ToString() { return value; }
	}
}
