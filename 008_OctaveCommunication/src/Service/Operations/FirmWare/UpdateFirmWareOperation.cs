/*
 * Loads a firmware image from a hex file and sends it to the meter. The image header goes first,
 * through SetFotaSize, and then each part of the image goes as one block through
 * SetAllegroFotaBlock, in the order FirmwareImageFile.Parts yields them. Each block is wrapped in
 * Retry.Execute, and the first block that still fails stops the loop with its status in
 * OperationStatus. After each accepted block, the progress callback, which may be null, receives a
 * value derived from that block's offset.
 */
using ZendeBex.Log;
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.Service.Operations.Delegates;
using Octave.Infra.Fota;
using Octave.Infra.Operations;
using System;

namespace Octave.Communication.Service.Operations.FirmWare
{
    public class UpdateFirmWareOperation : OperationBase
    {
        private readonly FirmWareUpdateProgressDelegate m_progressUpdateCallback;
        private readonly string hexFile;
        private const int delayBetweenPackets = 2000;
        /// <summary>
        /// Attempts allowed per block, passed to Retry.Execute.
        /// </summary>
        private const int maxRetries = 3;

        public UpdateFirmWareOperation(string fileName, FirmWareUpdateProgressDelegate pProgressUpdateCallback)
        {
            m_progressUpdateCallback = pProgressUpdateCallback;
            hexFile = fileName;
        }

        /// <summary>
        /// Copies each header field of the loaded file one to one, with names unchanged, into the
        /// DTO that SetFotaSize expects.
        /// </summary>
        private ImageHeaderStoreDTO GetImageHeader(FirmwareImageFile imageFile)
        {
            return new ImageHeaderStoreDTO()
            {
                dummy = imageFile.dummy,
                ImageHaderCrc = imageFile.ImageHaderCrc,
                imgID_H = imageFile.imgID_H,
                imgID_L = imageFile.imgID_L,
                img_len = imageFile.img_len,
                major = imageFile.major,
                minor = imageFile.minor,
                reserved = imageFile.reserved,
                revision = imageFile.revision
            };
        }

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            var firmwareFile = FirmwareImageFile.Load(hexFile);
            var imageHeader = GetImageHeader(firmwareFile);

            var response = pOctaveCommAdapter.SetFotaSize(imageHeader);
            // A failed header write ends the operation before any block is sent.
            if (CheckForErrorAndUpdateStatus(response))
            {
                return;
            }

            foreach (var fotaPart in firmwareFile.Parts)
            {
                var packet = new ImagePacketDataDTO()
                {
                    LastPackage = fotaPart.LastPart,
                    length = (ushort)fotaPart.length,
                    offset = fotaPart.offset,
                    data = fotaPart.data
                };

                // When the retries end without success, the update stops with the last block
                // status. The delay between attempts is two seconds.
                var result = Retry.Execute(() => { return UpdatePacket(pOctaveCommAdapter, packet); }, new TimeSpan(0, 0, 2), maxRetries, ResponseStatus.Success, true, true);
                if (result != ResponseStatus.Success)
                {
                    OperationStatus = result;
                    return;
                }
                // Progress is the block's start offset divided by 128 in integer math, reported
                // after the block is accepted: offset 25600 gives 200, and offset 300 gives 2.
                NotifyProgress((int)(packet.offset) / 128);
            }
        }

        private ResponseStatus UpdatePacket(MeterCommAdapter pOctaveCommAdapter, ImagePacketDataDTO imagePacketDataDTO)
        {

            return pOctaveCommAdapter.SetAllegroFotaBlock(imagePacketDataDTO).ResponseStatus;
        }

        private void NotifyProgress(int progress)
        {
            m_progressUpdateCallback?.Invoke(progress);
        }
    }
}
