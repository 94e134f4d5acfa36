namespace Interop.QBXMLRP2 {
	// Summary:
	//     This enum defines how a connection to QuickBooks file will be open QBFileMode.
	[System.Runtime.InteropServices.TypeIdentifierAttribute("4351618f-9059-4a79-b638-dcb8b97b3262", "Interop.QBXMLRP2.QBFileMode")]
	[System.Runtime.InteropServices.GuidAttribute("1BF2FE55-3BE7-44F7-AEC4-157814B73ADB")]
	public enum QBFileMode {
		//
		// Summary:
		//     The user is requesting single-user file mode.
		qbFileOpenSingleUser = 0,
		//
		// Summary:
		//     The user is requesting multi-user file mode.
		qbFileOpenMultiUser = 1,
		//
		// Summary:
		//     The user doesn't need to be in either specific mode.
		qbFileOpenDoNotCare = 2,
	}
}
