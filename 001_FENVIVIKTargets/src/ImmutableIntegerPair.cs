/*
 * Holds two integers that are set once in the constructor and exposed only through getters, so
 * they stay fixed afterwards.
 */
namespace FENVIVIK.Targets {
	public class ImmutableIntegerPair : FENVIVIK.DRSS.ExternalizingObject.ExternalizingObjectBase {
		private int intField1;
		private int intField2;

		public ImmutableIntegerPair(int intField1, int intField2) : base() {
			this.intField1 = intField1;
			this.intField2 = intField2;
		}
		public int Field1 {
			get { return intField1; }
		}
		public int Field2 {
			get { return intField2; }
		} 
	} 

}
