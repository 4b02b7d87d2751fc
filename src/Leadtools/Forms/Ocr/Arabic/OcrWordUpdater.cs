using System;
using System.Collections.Generic;
using Leadtools.Forms.Ocr;

namespace Leadtools.Forms.Ocr.Arabic
{
   /// <summary>
   /// Replaces the characters of one recognized word with new text, and moves the character
   /// indices of the words that follow it.
   /// </summary>
   internal class OcrWordUpdater
   {
      public void UpdateWord(IOcrPageCharacters pageCharacters, IList<OcrWord> words, int zoneIndex, int wordIndex, string newValue, string[] fonts)
      {
         if (words == null)
            throw new ArgumentNullException("words");
         if (string.IsNullOrEmpty(newValue))
            throw new ArgumentException("The new value of a word must have at least one character", "newValue");

         IOcrZoneCharacters zoneCharacters = pageCharacters.FindZoneCharacters(zoneIndex);
         if (zoneCharacters == null)
            throw new ArgumentOutOfRangeException("zoneIndex", zoneIndex, "No characters are recognized for this zone");

         OcrWord word = words[wordIndex];
         OcrCharacter first = zoneCharacters[word.FirstCharacterIndex];
         OcrCharacter last = zoneCharacters[word.LastCharacterIndex];
         for (int i = word.LastCharacterIndex; i >= word.FirstCharacterIndex; i--)
            zoneCharacters.RemoveAt(i);

         // The new characters take the attributes and bounds of the word's first character; the
         // last one keeps the end flags of the word's last character.
         for (int i = 0; i < newValue.Length; i++)
         {
            OcrCharacter character = first;
            character.Code = newValue[i];
            character.Position = i == newValue.Length - 1 ? last.Position : first.Position & ~(OcrCharacterPosition.EndOfWord | OcrCharacterPosition.EndOfLine | OcrCharacterPosition.EndOfZone);
            zoneCharacters.Insert(word.FirstCharacterIndex + i, character);
         }

         int shift = newValue.Length - (word.LastCharacterIndex - word.FirstCharacterIndex + 1);
         word.Value = newValue;
         word.LastCharacterIndex += shift;
         words[wordIndex] = word;
         for (int i = wordIndex + 1; i < words.Count; i++)
         {
            OcrWord next = words[i];
            next.FirstCharacterIndex += shift;
            next.LastCharacterIndex += shift;
            words[i] = next;
         }
      }
   }
}
