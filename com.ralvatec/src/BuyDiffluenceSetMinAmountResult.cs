/*
 * Reply to setting the split-flow minimum amount; its four fields are public and writable, and the
 * class is not marked Serializable.
 */
namespace com.ralvatec{
	/**
	 * 设置分账流水金额下限
	 */
	public class BuyDiffluenceSetMinAmountResult
	{
		public string ReturnCmd;
		public string ReturnCode;
		public string ReturnErrorMsg;
		public string ReturnAllPara;

		public BuyDiffluenceSetMinAmountResult(string returnCmd, string returnCode, string returnErrorMsg, string returnAllPara)
		{
			ReturnCmd = returnCmd;
			ReturnCode = returnCode;
			ReturnErrorMsg = returnErrorMsg;
			ReturnAllPara = returnAllPara;
		}
	}
	}
