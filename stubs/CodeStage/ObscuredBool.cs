// Stand-in for the anti-cheat library: a bool holder; here it keeps the value plainly.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredBool
	{
		private bool value;

		public ObscuredBool(bool value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool value) { return value.value; }

		public override string ToString() { return value.ToString(); }
	}
}
