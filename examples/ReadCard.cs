#:project ../src/ht/ht/ReadCard/CSharpIdcardToWz/CSharpIdcardToWz.csproj
// Reads the ID card on the reader at the port given as the first argument, and prints its fields.
using System.Collections;
using DravaTo;

try
{
    Console.WriteLine(new IDInterfaceInvoke().ReadCardId(args[0], out Hashtable ht));
    // The photo is raw bitmap bytes, so only its length prints; absent fields print empty.
    foreach (string key in new[] { "Name", "Sex", "CertNo", "Birthday", "Address", "Photo" })
        Console.WriteLine($"{key}: {(ht[key] is byte[] photo ? photo.Length + " bytes" : ht[key])}");
}
catch (Exception ex)
{
    Console.WriteLine(ex.Message);
}
