/*
 * Declares an empty internal class named Version with no members.
 */
using System;

namespace MPx2LogView
{
  class Version
  {
  }
}
