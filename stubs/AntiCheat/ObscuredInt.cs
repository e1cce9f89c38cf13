// Stand-in for the anti-cheat library's obscured int, written for this project: a plain int.
namespace CodeStage.AntiCheat.ObscuredTypes {
	public struct ObscuredInt {
		int value;

		public static implicit operator ObscuredInt(int value) {
			return new ObscuredInt { value = value };
		}

		public static implicit operator int(ObscuredInt o) {
			return o.value;
		}

		public static ObscuredInt operator ++(ObscuredInt o) {
			o.value++;
			return o;
		}

		public override string ToString() {
			return value.ToString();
		}
	}
}
