using System.Runtime.InteropServices;

[assembly: Guid("37e406c9-d090-49b2-af60-139f98f71d11")]
