// Заглушка приложения АРМ "Сполох" (на Windows - настоящая программа и исполняемый файл ее службы):
// исполняемый файл с названием, издателем и версией файла (версию задает stubs/setup.sh при сборке), который запускается и сразу завершается.
using System.Reflection;

[assembly: AssemblyTitle("АРМ Сполох")]
[assembly: AssemblyCompany("Стенд установщика")]

static class Spolox
{
    static void Main() { }
}
