/*
 * Sends a series of echo requests to one host, each with a freshly randomized payload, and reports
 * true only when every reply succeeds. The constructors set the host, the settings source, the
 * number of tries and the payload size. Each try's timeout comes from the settings.
 */
using System;
using System.Net.NetworkInformation;
using DDFCreator.Utils;

namespace DDFCreator.DDFOnline{
	public class Pinger: Ping	{
		private string URI;
		byte[] sendBytes;
		SettingsSaveHelper save;
		private int byteLength = 256;
		private int pingTests = 3;
		
		public Pinger(string newURI, SettingsSaveHelper newSave): base(){
			this.URI = newURI;
			this.sendBytes = new byte [byteLength];
			this.save = newSave;
		}
		
		public Pinger(string newURI, SettingsSaveHelper newSave, int Tests): this(newURI, newSave){
			pingTests = Tests;
		}
		
		public Pinger(string newURI, SettingsSaveHelper newSave, int Tests, int ByteArraySize): this(newURI, newSave, Tests){
			byteLength = ByteArraySize;
			// Reallocated because the chained constructor already built the buffer at the default
			// 256 bytes.
			this.sendBytes = new byte [byteLength];
		}
		
		/* Ping 3 times with 256 byte block
		 * When all datas are transfered, the method return true*/
		public bool ping(){
			bool erg = true;
			int count = 0;
			// With zero or negative tries the loop is skipped and the method returns true.
			while (count < pingTests){
				try{
					// Create a new random number generator.
                    Random rndGen = new Random();

                    // Generate a string of random bytes.
                    rndGen.NextBytes(sendBytes);
                    int timeout = save.GetSettingInt("connectionTimeout");
                    // Timeout floor: a setting of 100 becomes 300 ms.
                    if (timeout < 300){
                    	timeout = 300 ;
                    }
                    PingReply reply = base.Send(URI, timeout, sendBytes);
                    // One failed reply makes the result false, but the remaining tries still run.
                    erg &= reply.Status.Equals(IPStatus.Success);
                }catch (Exception ex){
                	Console.WriteLine("Pinger, ping: " + ex.Message);
                	erg = false;
                	// Any exception, unlike a failed reply, ends all remaining tries at once.
                	break;
                }
                count ++;
			}
			return erg;
		}
	}
}
