// Заглушка приложения АРМ "Сполох" (на Windows - настоящая программа и исполняемый файл ее службы):
// исполняемый файл с названием и версией файла (версию задает stubs/setup.sh при сборке), который запускается и сразу завершается.
using System.Reflection;

[assembly: AssemblyTitle("АРМ Сполох")]

static class Spolox
{
    static void Main() { }
}
