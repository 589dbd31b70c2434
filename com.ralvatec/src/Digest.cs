/*
 * Computes an HMAC-style keyed digest over UTF-8 text with HmacMD5 as the hash, then renders it as
 * lowercase hex. The key is padded to a 64-byte block, then an inner and an outer hash pass are
 * run.
 */
namespace com.ralvatec{
	
	public abstract class Digest
	{
		public Digest()
		{
		}
		public static  string HmacSign( string aValue, string aKey ) {
			byte   []k_ipad = new byte[64];
			byte   []k_opad = new byte[64];
			byte   []keyb;
			byte   []value;
			
			keyb     = System.Text.Encoding.UTF8.GetBytes(aKey );
			value     = System.Text.Encoding.UTF8.GetBytes(aValue );
			// Keys longer than the 64-byte block are replaced by their digest before padding.
			if (keyb.Length > 64)
			{
				HmacMD5 mdk = new HmacMD5();
				mdk.update( keyb,(uint) keyb.Length );
				keyb = mdk.finalize();
			}

			int i;
			// Bytes past the key act as zero padding: 54 and 92 are 0x36 and 0x5c, which is what 0
			// XOR each pad gives.
			for (i=keyb.Length; i<64;i++)
			{
				k_ipad[i]=(byte)54;
			}
			for (i=keyb.Length; i<64;i++)
			{
				k_opad[i]=(byte)92;
			}

			for (i=0; i <keyb.Length ; i++) {
				k_ipad[i] = (byte)( keyb[i] ^ 0x36);
				k_opad[i] = (byte)( keyb[i] ^ 0x5c);
			}

			HmacMD5 md1 = new HmacMD5();
			md1.update( k_ipad,(uint) k_ipad.Length );
			md1.update( value,(uint) value.Length );
			byte[] dg = md1.finalize();
			md1.init();
			md1.update( k_opad,(uint) k_opad.Length );
			md1.update( dg, 16 );
			dg = md1.finalize();
			
			return toHex(dg);
		}

		 public static string toHex( byte [] input){
			if(input==null){
				return  null ;
			}
			  
			System.Text.StringBuilder  output = new System.Text.StringBuilder(input.Length*2);
			  
			for ( int i = 0 ; i < input.Length  ; i++ ){
				int current = input[i] & 0xff;
				// Each byte becomes two digits, so 10 gives "0a" rather than "a" and the output is
				// always twice the input length.
				if (current<16)
					output.Append("0");
				output.Append(current.ToString("x"));
			}
			return  output.ToString();
		} 
	}
}
