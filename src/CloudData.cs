namespace RalveZa
{
	//It's a duplicate of the class in the native plugin, but I just wanted us to have some control over it.
	//It will also help isolate that code a little bit.
	public class CloudData {
		
		public string key;
		public string stringValue;
		public float floatValue;
		public byte[] bytesValue;
		public bool IsEmpty;
		
		public CloudData(){
			
		}
		
		/// <summary>
		/// Copies each field out of the native plugin's type so callers do not depend on it.
		/// </summary>
		public CloudData(global::iCloudData data){
			key = data.key;
			stringValue = data.stringValue;
			floatValue = data.floatValue;
			bytesValue = data.bytesValue;
			IsEmpty = data.IsEmpty;
		}
	}
}
