namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	using System;
	using System.Runtime.InteropServices;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Security;


	public class NativeMethods
	{
		#region 1. Native Structures and Enumerations.

		// 1a. Structs.

		// Native message structure.
		[StructLayout(LayoutKind.Sequential)]
		public struct Message
		{
			/// <summary>
			/// Field order and types mirror the Win32 MSG layout. Reordering them breaks
			/// marshalling in PeekMessage.
			/// </summary>
			public IntPtr hWnd;
			public WindowMessage msg;
			public IntPtr wParam;
			public IntPtr lParam;
			public uint time;
			public Point p;
		}

		// Native min-max info structure.
		[StructLayout(LayoutKind.Sequential)]
		public struct MinMaxInformation
		{
			public Point reserved;
			public Point MaxSize;
			public Point MaxPosition;
			public Point MinTrackSize;
			public Point MaxTrackSize;
		}

		// Native moniter information structure.
		[StructLayout(LayoutKind.Sequential)]
		public struct MonitorInformation
		{
			/// <summary>
			/// Must hold the struct's byte size before GetMonitorInfo is called, or the call fails.
			/// </summary>
			public uint Size;
			public Rectangle MonitorRectangle;
			public Rectangle WorkRectangle;
			public uint Flags;
		}


		// 1b. Enums

		// Mouse button flags.
		public enum MouseButtons
		{
			Left = 0x00000001,
			Right = 0x00000002,
			Middle = 0x00000010,
			Side1 = 0x00000020,
			Side2 = 0x00000040,
		};

		// Application messages
		public enum WindowMessage : uint
		{
			Destroy = 0x0002,
			Close = 0x0010,
			Quit = 0x0012,
			Paint = 0x000f,

			SetCursor = 0x0020,
			ActivateApplication = 0x001C,
			EnterMenuLoop = 0x0211,
			ExitMenuLoop = 0x0212,
			NonClientHitTest = 0x0084,
			PowerBroadcast = 0x0218,
			SystemCommand = 0x0112,
			GetMinMax = 0x0024,

			// Key Messages
			KeyDown = 0x0100,
			KeyUp = 0x0101,
			Character = 0x0102,
			SystemKeyDown = 0x0104,
			SystemKeyUp = 0x0105,
			SystemCharacter = 0x0106,

			// Mouse Messages
			MouseMove = 0x0200,
			LeftButtonDown = 0x0201,
			LeftButtonUp = 0x0202,
			LeftButtonDoubleClick = 0x0203,
			RightButtonDown = 0x0204,
			RightButtonUp = 0x0205,
			RightButtonDoubleClick = 0x0206,
			MiddleButtonDown = 0x0207,
			MiddleButtonUp = 0x0208,
			MiddleButtonDoubleClick = 0x0209,
			MouseWheel = 0x020A,
			XButtonDown = 0x020B,
			XButtonUp = 0x020C,
			XButtonDoubleClick = 0x020D,
			/// <summary>
			/// Aliases that bound the mouse message range, usable as the filter min and max for
			/// PeekMessage.
			/// </summary>
			MouseFirst = LeftButtonDown,
			MouseLast = XButtonDoubleClick,

			EnterSizeMove = 0x0231,
			ExitSizeMove = 0x0232,
			Size = 0x0005,
		};

		#endregion

		#region 2. Native Imports.

		// Time period management.
		[DllImport("winmm.dll")]
		[SuppressUnmanagedCodeSecurity]
		public static extern IntPtr timeBeginPeriod(uint period);

		// Performs nano time measurement.
		[DllImport("kernel32")]
		[SuppressUnmanagedCodeSecurity]
		public static extern bool QueryPerformanceFrequency(ref long PerformanceFrequency);

		// Performs nano time measurement.
		[DllImport("kernel32")]
		[SuppressUnmanagedCodeSecurity]
		public static extern bool QueryPerformanceCounter(ref long PerformanceCount);

		// Retrieve information about moinitor.
		[DllImport("User32.dll", CharSet = CharSet.Auto)]
		[SuppressUnmanagedCodeSecurity]
		public static extern bool GetMonitorInfo(IntPtr hWnd, ref MonitorInformation info);

		// Retrieve monitor from a window.
		[DllImport("User32.dll", CharSet = CharSet.Auto)]
		[SuppressUnmanagedCodeSecurity]
		public static extern IntPtr MonitorFromWindow(IntPtr hWnd, uint flags);

		// Check key press state.
		[DllImport("User32.dll", CharSet = CharSet.Auto)]
		[SuppressUnmanagedCodeSecurity]
		public static extern short GetAsyncKeyState(uint key);

		// Mouse capture.
		[DllImport("User32.dll", CharSet = CharSet.Auto)]
		[SuppressUnmanagedCodeSecurity]
		public static extern IntPtr SetCapture(IntPtr handle);

		// Mouse capture.
		[DllImport("User32.dll", CharSet = CharSet.Auto)]
		[SuppressUnmanagedCodeSecurity]
		public static extern bool ReleaseCapture();

		// Retrieves the time in ms that the caret will blink
		[DllImport("User32.dll", CharSet = CharSet.Auto)]
		[SuppressUnmanagedCodeSecurity]
		public static extern int GetCaretBlinkTime();

		// PeekMessage
		[DllImport("User32.dll", CharSet = CharSet.Auto)]
		[SuppressUnmanagedCodeSecurity]
		public static extern bool PeekMessage(out Message msg, IntPtr hWnd, uint messageFilterMin, uint messageFilterMax, uint flags);
		#endregion

		// Native methods, this class is not meant to be instantiated.
		private NativeMethods()
		{
		}

		#region 3. LoWord, HiWord, MakeUInt32

		public static short LoWord(uint l)
		{
			// The cast to short keeps the sign, so 0xFFFF reads as -1, as signed fields such as
			// wheel deltas need.
			return (short)(l & 0xffff);
		}

		public static short HiWord(uint l)
		{
			// Shifting a uint leaves at most 16 bits, and the cast reads them as signed, so
			// 0xFF880000 gives -120.
			return (short)(l >> 16);
		}

		public static uint MakeUInt32(short l, short r)
		{
			// Masking stops a negative short from sign-extending into the high half. MakeUInt32(1,
			// 2) is 0x00020001 and MakeUInt32(-1, 0) is 0x0000FFFF.
			return (uint)((l & 0xffff) | ((r & 0xffff) << 16));
		}

		#endregion

		// Helper native methods.

		/// <summary>
		/// Returns whether the given key is down.
		/// </summary>
		/// <param name="key">VK value to test for.</param>
		/// <returns>True if down, false otherwise.</returns>
		public static bool IsKeyDown(Keys key)
		{
			// The high bit 0x8000 of the result is set while the key is held.
			return (NativeMethods.GetAsyncKeyState((uint)key) & 0x8000) != 0;
		}
	}
}
