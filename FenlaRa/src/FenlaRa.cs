/*
 * Reads a drive's volume label, serial number, file system name and free and total byte counts
 * through two kernel32 calls. The constructor first checks the name against
 * Directory.GetLogicalDrives, then calls GetVolumeInformation, then GetDiskFreeSpace, and throws
 * at the first failure, so an instance exists only if both calls succeeded. Results are cached in
 * fields and exposed as read-only object properties.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace FenlaRa
{
	internal class DriveInfo
	{

		/// <summary>
		/// Holds the exact string that matched a logical drive, such as "C:\" with its trailing
		/// backslash.
		/// </summary>
		private string m_strDrive;
		private string m_strVolumeNameBuffer;
		private int m_iSerialNumber;
		private int m_iMaxFileNameLength;
		private int m_iFileSystemFlags;
		private string m_strFileSystemName;
		private long m_lFreeBytes;
		private long m_lTotalBytes;

		/// <summary>
		/// Both imports return nonzero on success, which the constructor tests with &gt; 0.
		/// </summary>
		[DllImport("kernel32", EntryPoint = "GetDiskFreeSpaceA", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        private static extern int GetDiskFreeSpace(
            [MarshalAs(UnmanagedType.VBByRefStr)]
                ref string lpRootPathName,
            ref int lpSectorsPerCluster, ref int lpBytesPerSector,
            ref int lpNumberOfFreeClusters,
            ref int lpTotalNumberOfClusters);

		[DllImport("kernel32", EntryPoint = "GetVolumeInformationA", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        private static extern int GetVolumeInformation(
            [MarshalAs(UnmanagedType.VBByRefStr)]
                ref string lpRootPathName, StringBuilder pVolumeNameBuffer,
            int nVolumeNameSize, ref int lpVolumeSerialNumber,
            ref int lpMaximumComponentLength, ref int lpFileSystemFlags,
            StringBuilder lpFileSystemNameBuffer, int nFileSystemNameSize);

		public DriveInfo (string strDrive)
		{
			int iRetVal;
			StringBuilder sVolNameBuffer;
			StringBuilder sFileSysNameBuffer;
            int iSectorsPerCluster = default;
            int iBytesPerSector = default;
            int iNumberOfFreeClusters = default;
            int iTotalNumberOfClusters = default;

			//determine if the string
			//is valid before continuing
			if (IsValidDriveLetter(strDrive))
			{

				m_strDrive = strDrive;

				// Each buffer's capacity is passed as its size, so the API writes at most 256
				// characters.
				sVolNameBuffer = new StringBuilder(256);
				sFileSysNameBuffer = new StringBuilder(256);

				//call the GetVolumeInformation method
				iRetVal = GetVolumeInformation(ref strDrive, sVolNameBuffer, sVolNameBuffer.Capacity, ref m_iSerialNumber, ref m_iMaxFileNameLength, ref m_iFileSystemFlags, sFileSysNameBuffer, sFileSysNameBuffer.Capacity);

				if (iRetVal > 0)
				{
					m_strVolumeNameBuffer = sVolNameBuffer.ToString();
					m_strFileSystemName = sFileSysNameBuffer.ToString();

					//call the GetDiskFreeSpace method
					if (GetDiskFreeSpace(ref strDrive, ref iSectorsPerCluster, ref iBytesPerSector, ref iNumberOfFreeClusters, ref iTotalNumberOfClusters) > 0)
					{
						// Each factor is widened to long before multiplying: 1,000,000 clusters ×
						// 8 sectors × 512 bytes = 4,096,000,000, which is past int's range. If the
						// long result itself overflows, checked throws OverflowException.
						m_lFreeBytes = checked((long)iNumberOfFreeClusters * (long)iSectorsPerCluster * (long)iBytesPerSector);
						m_lTotalBytes = checked((long)iTotalNumberOfClusters * (long)iSectorsPerCluster * (long)iBytesPerSector);
					}
					else
				throw new Exception ("Unable to read drive data");
				}
				else
			throw new Exception ("Error during GetVolumeInformation method call");
			}
			else
			{
				throw new ArgumentException ("Invalid drive name specified.");
			}
		}

		private bool IsValidDriveLetter (string strDrive)
		{
			string[] sValidDrives;

            sValidDrives = Directory.GetLogicalDrives();

			foreach (string TempLoopVar_sCurrentDrive in sValidDrives) {
				var sCurrentDrive = TempLoopVar_sCurrentDrive;
				// Equals is an ordinal, case-sensitive match, so "c:\" or "C:" is rejected and the
				// constructor throws ArgumentException.
				if (sCurrentDrive.Equals(strDrive))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Each property boxes its field, so callers must cast the result back to string, int or
		/// long.
		/// </summary>
		public object GetVolumeName
		{
			get
			{
				object GetVolumeName = m_strVolumeNameBuffer;
				return GetVolumeName;
			}
		}

		public object GetDriveName
		{
			get
			{
				object GetDriveName = m_strDrive;
				return GetDriveName;
			}
		}

		public object GetFileSystemName
		{
			get
			{
				object GetFileSystemName = m_strFileSystemName;
				return GetFileSystemName;
			}
		}

		public object GetSerialNumber
		{
			get
			{
				// The serial is a signed int, so a serial with its high bit set reads as negative.
				object GetSerialNumber = m_iSerialNumber;
				return GetSerialNumber;
			}
		}

		public object GetFreeBytes
		{
			get
			{
				object GetFreeBytes = m_lFreeBytes;
				return GetFreeBytes;
			}
		}

		public object GetTotalBytes
		{
			get
			{
				object GetTotalBytes = m_lTotalBytes;
				return GetTotalBytes;
			}
		}
	}
	internal class SoftwareKey
	{
		private long[] crc32Table;

		private long mCRC32PreCondition;


	}
}
