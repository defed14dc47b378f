using System.Runtime.InteropServices;

[assembly: Guid("9d51819c-793a-4921-8913-aa493bca1252")]
