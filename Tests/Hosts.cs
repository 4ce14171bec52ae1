#region Using directives

using System;
using System.Drawing;
using System.IO;
using System.Reflection;

using FENVIVIK.DRSS.Platform;
using FENVIVIK.Targets;
using Xunit;

#endregion

// Mono's WinForms can crash when two threads open their first windows at once, and Console
// redirection is process-wide.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace FENVIVIK.Tests
{
  /// <summary>
  /// The platforms of the test run, shared because a Platform cannot be closed: the host stands
  /// where PixelGrabber stands, on 50001, with an ImageData of a known bitmap; the client is a
  /// second platform that reaches it.
  /// </summary>
  public class Hosts
  {
    public static readonly Platform Host = new Platform( 50001 );
    public static readonly Platform Client = new Platform( 50010 );
    public static readonly Bitmap Image = MakeImage();
    public static readonly PlatformHostedObjectAddress ImageAddress = new PlatformHostedObjectAddress(
      Host.LocalEndPoint, Host.StubSkeletonRegistry.RegisterActiveObject( "idImageData", "An instance of ImageData", null, new ImageData( Image ) ) );


    // Declared so that calling any member, RunMain too, first starts the platforms.
    static Hosts()
    {
    }


    private static Bitmap MakeImage()
    {
      Bitmap bmpImage = new Bitmap( 20, 10 );
      for ( int intX = 0; intX < bmpImage.Width; intX++ )
        for ( int intY = 0; intY < bmpImage.Height; intY++ )
          bmpImage.SetPixel( intX, intY, Color.FromArgb( 255, intX * 10, intY * 20, 7 ) );
      return bmpImage;
    }


    public static object Field( object objOwner, string strName )
    {
      return objOwner.GetType().GetField( strName, BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( objOwner );
    }


    /// <summary>
    /// Runs a program's Main as a user would, with strInput typed at its prompts, and returns
    /// what it printed.
    /// </summary>
    public static string RunMain( string strAssembly, string strInput )
    {
      MethodInfo miMain = Assembly.Load( strAssembly ).EntryPoint;
      TextReader trIn = Console.In;
      TextWriter twOut = Console.Out;
      StringWriter swOut = new StringWriter();
      Console.SetIn( new StringReader( strInput ) );
      Console.SetOut( swOut );
      try
      {
        miMain.Invoke( null, miMain.GetParameters().Length == 0 ? null : new object[] { new string[0] } );
      }
      finally
      {
        Console.SetIn( trIn );
        Console.SetOut( twOut );
      }
      return swOut.ToString();
    }
  } // class Hosts
} // namespace FENVIVIK.Tests
