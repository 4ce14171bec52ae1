/*
 * Drives the sample programs and forms as a user would and checks what they show or print against
 * the known host image. Form tests find the log windows by title among the open forms; program
 * tests run a Main through Hosts.RunMain with typed input and match its printed lines. The host
 * platform and its registered image are shared with the other tests.
 */
#region Using directives

using System;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

using FENVIVIK.DRSS.Interceptors.Logging;
using FENVIVIK.DRSS.Platform;
using FENVIVIK.PixelGrabber;
using FENVIVIK.Targets;
using Xunit;

#endregion


namespace FENVIVIK.Tests
{
  public class ProgramTests
  {
    /// <summary>
    /// Returns the first TextBox among the form's top-level controls, or null if there is none.
    /// </summary>
    private static TextBox LogBox( Form frmLog )
    {
      foreach ( Control ctlControl in frmLog.Controls )
        if ( ctlControl is TextBox )
          return (TextBox) ctlControl;
      return null;
    }


    /// <summary>
    /// Null when no open form carries this title.
    /// </summary>
    private static string LogText( string strTitle )
    {
      foreach ( Form frmOpen in Application.OpenForms )
        if ( frmOpen.Text == strTitle )
          return LogBox( frmOpen ).Text;
      return null;
    }


    /// <summary>
    /// Calls the protected OnMouseMove by reflection as if the pointer moved to (intX, intY), then
    /// returns the pixel the form drew there in its private display buffer.
    /// </summary>
    private static Color MoveMouse( PixelGrabberForm pgfForm, int intX, int intY )
    {
      typeof( Control ).GetMethod( "OnMouseMove", BindingFlags.Instance | BindingFlags.NonPublic )
        .Invoke( pgfForm, new object[] { new MouseEventArgs( MouseButtons.None, 0, intX, intY, 0 ) } );
      return ((Bitmap) Hosts.Field( pgfForm, "bmDisplayBuffer" )).GetPixel( intX, intY );
    }


    [Fact]
    public void PixelGrabberShowsThePixelsItReadsThroughTheProxyAndLogsWhileTheInterceptorsAreIn()
    {
      // The proxy is made through the host's own registry, so its calls loop back over TCP to the
      // host and pass the host's chains, which are read on each call, so interceptors registered
      // after the proxy still apply.
      PlatformInterceptorChainRegistry picrChains = Hosts.Host.InterceptorChainRegistry;
      PixelGrabberForm pgfForm = new PixelGrabberForm( (ImageData) Hosts.Host.StubSkeletonRegistry.GetActiveObjectProxy( Hosts.ImageAddress, typeof( ImageData ) ) );
      picrChains.RegisterSendInterceptor( ClientServerStackLayer.ApplicationLayer, typeof( GUILoggingSI ), new object[0] );
      picrChains.RegisterReceiveInterceptor( ClientServerStackLayer.ApplicationLayer, typeof( GUILoggingRI ), new object[0] );

      Assert.Equal( Hosts.Image.GetPixel( 3, 4 ), MoveMouse( pgfForm, 3, 4 ) );
      string strSent = LogText( "Send Log" );
      string strReceived = LogText( "Receive Log" );
      Assert.Contains( "get_Item(Int32, Int32)", strSent );
      Assert.Contains( Hosts.Image.GetPixel( 3, 4 ).ToString(), strReceived );

      // Removes the two interceptors added above at slot 0; the next read must leave both logs
      // exactly as they were.
      picrChains.UnregisterSendInterceptor( ClientServerStackLayer.ApplicationLayer );
      picrChains.UnregisterReceiveInterceptor( ClientServerStackLayer.ApplicationLayer );
      Assert.Equal( Hosts.Image.GetPixel( 5, 6 ), MoveMouse( pgfForm, 5, 6 ) );
      Assert.Equal( strSent, LogText( "Send Log" ) );
      Assert.Equal( strReceived, LogText( "Receive Log" ) );
    }


    [Fact]
    public void LoggingFormPutsOneEntryALineClearsAndHidesWhenClosed()
    {
      LoggingForm lfLog = new LoggingForm( "Test Log" );
      lfLog.Show();
      lfLog.AddLogEntry( "first" );
      lfLog.AddLogEntry( "second" );
      // Each entry ends with a line break, so the lines end with an empty one after "second".
      Assert.Equal( new string[] { "first", "second", "" }, LogBox( lfLog ).Lines );

      foreach ( Control ctlControl in lfLog.Controls )
        if ( ctlControl is Button )
          ((Button) ctlControl).PerformClick();
      Assert.Equal( "", LogBox( lfLog ).Text );

      lfLog.Close();
      Assert.False( lfLog.Visible );
      Assert.False( lfLog.IsDisposed );
    }


    [Fact]
    public void PlatformBenchmarkingTimesTheCallsWithAndWithoutTheProxy()
    {
      string strOutput = Hosts.RunMain( "FENVIVIK.PlatformBenchmarking", "200\n" );
      // The pattern accepts either line ending between the two timing lines.
      Assert.Matches( "Without DRSS: [0-9]+ milliseconds\r?\nWith DRSS: [0-9]+ milliseconds", strOutput );
    }


    [Fact]
    public void RemoteTest1PrintsThePixelOfTheImageWhoseAddressPixelGrabberSaved()
    {
      // Saves the host image's address as PixelGrabber would, so RemoteTest1 reaches the 20 by 10
      // image on 50001.
      typeof( FENVIVIK.PixelGrabber.MainDriver ).GetMethod( "SaveAddressToFile", BindingFlags.Static | BindingFlags.NonPublic )
        .Invoke( null, new object[] { Hosts.ImageAddress } );
      string strOutput = Hosts.RunMain( "FENVIVIK.RemoteTest1", "3\n4\n" );
      Assert.Contains( "Image Width: 20", strOutput );
      Assert.Contains( "Image Height: 10", strOutput );
      Assert.Contains( "Color: " + Hosts.Image.GetPixel( 3, 4 ), strOutput );
    }


    [Fact]
    public void RemoteTest2RegistersItsImageOnTheHostAndReadsItBack()
    {
      Bitmap bmpImage = (Bitmap) new ResourceManager( "FENVIVIK.RemoteTest2.Resources", Assembly.Load( "FENVIVIK.RemoteTest2" ) ).GetObject( "Image" );
      string strOutput = Hosts.RunMain( "FENVIVIK.RemoteTest2", "5\n6\n" );
      // Splitting on the heading gives three parts: the text before the first listing, the first
      // listing, without idImageData2, and the second, with it. Entries read as name (description)
      // id, so the parenthesis keeps idImageData from matching idImageData2.
      string[] strListings = strOutput.Split( new string[] { "Registered Active Objects:" }, StringSplitOptions.None );
      Assert.Equal( 3, strListings.Length );
      Assert.Contains( "idImageData (An instance of ImageData)", strListings[1] );
      Assert.DoesNotContain( "idImageData2", strListings[1] );
      Assert.Contains( "idImageData2 (An instance of ImageData)", strListings[2] );
      Assert.Contains( "Image Width: " + bmpImage.Width, strOutput );
      Assert.Contains( "Color: " + bmpImage.GetPixel( 5, 6 ), strOutput );
    }


    [Fact]
    public void RemoteTest3UpdatesThePairOnTheHostInOneAssignment()
    {
      string strOutput = Hosts.RunMain( "FENVIVIK.RemoteTest3", "" );
      Assert.Contains( "Initial Value: (100, 200)", strOutput );
      Assert.Contains( "Updated Value: (150, 250)", strOutput );
    }
  } // class ProgramTests
} // namespace FENVIVIK.Tests
