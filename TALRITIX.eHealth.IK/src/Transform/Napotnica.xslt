<?xml version="1.0" encoding="utf-8"?>
<!-- eReferral (openEHR r:Referral_document) as HTML: the earlier, plain layout. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:r="http://schemas.oceanehr.com/templates" exclude-result-prefixes="r">
  <xsl:include href="NapotnicaSkupno.xsl"/>
  <xsl:template match="/">
    <html><body><h2>eNapotnica</h2><table><xsl:apply-templates select="r:Referral_document" mode="podatki"/></table></body></html>
  </xsl:template>
</xsl:stylesheet>
